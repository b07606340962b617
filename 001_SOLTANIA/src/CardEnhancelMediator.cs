/*
 * Connects the card enhance screen's EnhanceView to PureMVC notifications. Enhance replies, save
 * requests and FTE ping requests are passed to the view, and the view's results are sent back as
 * pong notifications. On switch-in it sets the toolbar, background and FTE messages, and on
 * switch-out it resets static UI flags. The one piece of shared state is bShowAppIRater: a reply
 * sets it, and the next switch-in reads it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Interfaces;

public class CardEnhancelMediator : ModuleMediator {
    /// <summary>
    /// The `new` modifier hides the base class's NAME. This string is the name given to the base
    /// constructor.
    /// </summary>
    public new const string NAME = "CardEnhanceMediator";
    /// <summary>
    /// Set by an "enhanceCardReply" whose enhanced card succeeded and reached its max level. It is
    /// cleared and acted on at the next OnModuleSwitchedIn.
    /// </summary>
    private bool bShowAppIRater;
    private static Dictionary<string, int> pv;

    public CardEnhancelMediator (EnhanceView view) : base(NAME, view) {}

    public override string GetModuleName () {
        return "module_card_enhance";
    }

    public override void OnRegister () {
        base.OnRegister ();
    }
   
    public override void OnModuleSwitchedIn () {
        // The flag is cleared before the notification is sent, so a later switch-in does not send
        // "module_app_irater" again. The notification also goes out before the base switch-in
        // logic runs.
        if(bShowAppIRater) {
            bShowAppIRater = false;
            SendNotification("module_app_irater");
        }

        base.OnModuleSwitchedIn ();

        innerView.UpdateEnhanceToolbarState ();

        MainContainer.SetBackground ("Bg/bg_deck");

        SendNotification (
            "fte_command_msg", "fte_command_merge");
        // The currency enhance hint is sent only when the player is not already on an FTE screen
        // and FTE stage 0 is complete. The merge message above is always sent.
        if(!FTEMediator.bIsInFTEScreen && 
            FTEProxy.IsStageComplete(0)) {
                SendNotification ("fte_command_msg", "fte_command_currency_enhance");
        }
    }

    public override IList<string> ListNotificationInterests () {
        // This adds to the base list rather than replacing it. HandleNotification calls the base
        // handler first, so the base class's names are still handled.
        IList<string> interests = base.ListNotificationInterests ();
        interests.Add ("getEnhanceCardReply");
        interests.Add ("save_merge");
        interests.Add ("enhanceCardReply");
        interests.Add ("enhanceCardPrepare");
        interests.Add ("menu_option_display_rare");
        interests.Add ("fte_ping_hint_object");
        interests.Add ("fte_ping_drag_object");
        return interests;
    }

    public override void HandleNotification (INotification notification) {
        base.HandleNotification (notification);

        EnhanceResultVO card;
        string tag;

        switch (notification.Name) {
        case "getEnhanceCardReply":
            // The view is cleared before Push and SetContent, so content is filled into an emptied
            // view.
            innerView.Clear ();
            Push (false, true);
            innerView.SetContent ();
            break;

        case "save_merge":
            // The view saves its content first, and then its first sacrifice card is stored in the
            // static CardMergeResultMediator.animCard.
            innerView.SaveContent ();
            CardMergeResultMediator.animCard = innerView.GetASacrifice ();
            break;

        case "enhanceCardReply":
            card = notification.Body as EnhanceResultVO;
            innerView.OnEnhanceFinishedReply (card);
            // For example, a successful reply whose newCard is at level 10 of maxLevel 10 sets the
            // flag. A lower level, or a failed result, leaves the flag as it was.
            if(card.success && card.newCard.level == card.newCard.maxLevel) {
                bShowAppIRater = true;
            }
            break;

        case "fte_ping_hint_object":
            // This case returns instead of breaking when there is no active view. A pong is sent
            // only if an object with that tag was found.
            if(innerView == null || !innerView.active) {
                return;
            }
            tag = notification.Body as string;
            GameObject obj;
            obj = innerView.PingObjectByName(tag);
            if(obj) {
                SendNotification("fte_pong_hint_object", obj);
            } 
            break;

        case "fte_ping_drag_object":
            if(!innerView.active) {
                return;
            }
            tag = notification.Body as string;
            // Tag example: "fte_hint_card_picker_12,34" has its prefix removed to give "12,34",
            // which splits into ids 12 and 34. One drag pong is sent for each id, whatever
            // PingItem returns. int.Parse throws if a piece is not a number.
            string card_prefix = "fte_hint_card_picker_";
            if(tag.IndexOf(card_prefix) == 0) {
                string tag_name = tag.Substring(card_prefix.Length);
                string[] card_ids = tag_name.Split(new char[] {','});
                foreach(string card_id_str in card_ids) {
                    int card_id = int.Parse(card_id_str);
                    GameObject card_obj = innerView.picker.PingItem(card_id);
                    SendNotification("fte_pong_hint_object_drag", card_obj);
                }
            }
			break;
        }
    }

    /// <summary>
    /// Resets shared static flags on exit: CardBrowser may be shown again, vertical dragging in the
    /// picker is turned back on, and the cursor z is set to 0.
    /// </summary>
    public override void  OnModuleSwitchedOut () {
        base.OnModuleSwitchedOut ();
        innerView.UpdateEnhanceToolbarState ();
        CardBrowser.bCouldNotBeShown = false;
        innerView.picker.canDragY = true;

        KbUICursor.SCursorZ = 0.0f;
    }

    public EnhanceView innerView {
        // Casts ViewComponent with `as`, so the result is null if the view is not an EnhanceView.
        get { return ViewComponent as EnhanceView; }
    }
}
