/*
 * PureMVC mediator that connects MergePanelView to notifications for the merge module.
 * HandleNotification routes enhancement replies, save requests, sort toggles and
 * first-time-experience drag pings to the view. bShowAppIRater carries a flag from an enhancement
 * reply to the next module switch-in, where module_app_irater is sent once. Both switch-in and
 * switch-out refresh the merge button's gray state through SetMergeEnable.
 */
using System.Collections.Generic;
using UnityEngine;

using PureMVC.Interfaces;

public class MergePanelMediator : ModuleMediator
{
    /// <summary>
    /// Set when an enhancement reaches max level; read and cleared on the next switch-in.
    /// </summary>
    private bool bShowAppIRater = false;
    public new const string NAME = "MergePanelMediator";

    public MergePanelMediator(MergePanelView view)
        : base(NAME, view)
    {
    }

    public override string GetModuleName()
    {
        return "module_merge";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        if (bShowAppIRater)
        {
            bShowAppIRater = false;
            SendNotification("module_app_irater");
        }
        innerView.SetMergeEnable();
        SendNotification("fte_command_msg", "fte_command_merge");
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();

        list.Add("getEnhanceCardReply");
        list.Add("save_merge");
        list.Add("enhanceCardReply");
        list.Add("enhanceCardPrepare");        
        list.Add("menu_option_display_rare");
        list.Add("fte_ping_drag_object");         
        list.Add("module_action_sort");
        return list;
    }

    static Dictionary<string, int> pz;

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_action_sort":
                {
                    // Sort toggles are ignored while the module is not active.
                    if (isActive)
                    {
                        innerView.picker.sortSelector.Toggle();
                    }
                    break;
                }
            case "getEnhanceCardReply":
                {
                    // A card reply empties both storages before the hero list is reloaded.
                    innerView.Clear();
                    innerView.SetContent();
                    Push(false, true);
                    break;
                }
            case "save_merge":
                {
                    // SaveContent sends the enhance request only when a hero is set and gold
                    // covers the cost; the anim card is read from the follower slots here, before
                    // a successful reply clears them.
                    innerView.SaveContent();

                    //Save the card that will be used for the anim
                    CardMergeResultMediator.animCard = innerView.follower.GetAnimCard();
                    break;
                }
            case "enhanceCardReply":
                {
                    EnhanceResultVO vo = notification.Body as EnhanceResultVO;
                    innerView.OnEnhanceReply(vo);

                    // Only a successful result whose new level equals its max level arms the
                    // rating prompt.
                    if (vo.success && vo.newCard.level == vo.newCard.maxLevel)
                    {
                        bShowAppIRater = true;
                    }
                    break;
                }                
            case "fte_ping_drag_object":
                {
                    string hintMergeKey = notification.Body as string;

                    string pre = "fte_hint_card_picker_";
                    // The body must start with the prefix, and the rest is a comma-separated list
                    // of picker indexes: fte_hint_card_picker_0,2 pings items 0 and 2 and sends
                    // one pong per item. int.Parse throws on a non-numeric entry.
                    if (hintMergeKey.IndexOf(pre) == 0)
                    {
                        string param = hintMergeKey.Substring(pre.Length);
                        string[] singles = param.Split(',');
                        foreach (string single in singles)
                        {
                            int index = int.Parse(single);
                            GameObject go = innerView.picker.PingItem(index);
                            SendNotification("fte_pong_hint_object_drag", go);
                        }
                    }
                    break;
                }
        }
    }

    override public void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        innerView.SetMergeEnable();
    }

    public MergePanelView innerView
    {
        get
        {
            // Typed view of the view component; null if it is not a MergePanelView.
            return ViewComponent as MergePanelView;
        }
    }
}
