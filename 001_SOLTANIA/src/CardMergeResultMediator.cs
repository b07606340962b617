/*
 * Shows the result of a card enhance. The enhance reply pushes the module, fills the view and
 * sends an animation notification carrying the old card, the static animCard and the new card, in
 * that order. The back notification or a click on the view pops the module. Switching in sets the
 * background and shows one side-toolbar tag while hiding the other, depending on the FTE server
 * flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;


public class CardMergeResultMediator : ModuleMediator
{
    public new const string NAME = "CardMergeResultMediator";

    /// <summary>
    /// Static, and read as the middle entry of the animation array. Whatever it holds when the
    /// reply arrives is sent.
    /// </summary>
    public static DeckItemVO animCard;

    public CardMergeResultMediator(CardMergeResultView view)
        : base(NAME, view)
    {
        // The view click is wired once, at construction, so every click pops the module.
        view.clickHandler += this.onClose;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        IList<string> ret = base.ListNotificationInterests();
        ret.Add("enhanceCardReply");
        ret.Add("menu_option_enhance_result_back");
        return ret;
    }

    // @override
    public override String GetModuleName()
    {
        return "module_card_merge_result";
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_deck");
        // The two branches are mirror images: one tag group is shown and the other hidden.
        if(DServerConnection.enableFTEServer)
        {
            this.SendNotification("showSideToolBarByTag", "fte");
            this.SendNotification("hideSideToolBarByTag", "normal");
        }
        else
        {
            this.SendNotification("showSideToolBarByTag", "normal");
            this.SendNotification("hideSideToolBarByTag", "fte");
        }
    }

    public override void OnModuleSwitchedOut()
    {
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "enhanceCardReply":
                var vo = notification.Body as EnhanceResultVO;
                this.Push();
                this.innerView.SetContent(vo);
                // The array order is old card, then animation card, then new card.
                var ary = new DeckItemVO[3];
                ary[0] = vo.oldCard;
                ary[1] = animCard;
                ary[2] = vo.newCard;
                this.SendNotification("module_upgrade_card_anim", ary);
                break;

            case "menu_option_enhance_result_back":
                this.Pop(true);
                break;
        }
    }

    public CardMergeResultView innerView
    {
        get { return this.ViewComponent as CardMergeResultView; }
    }

    // handler
    public void onClose(object target, EventArgs args)
    {
        this.Pop(true);
    }
}
