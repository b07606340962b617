/*
 * Mediates the full-screen point-allocation module and registers four notifications. Opening
 * pushes the module and fills the PointDispatchView from PlayerInfoProxy data. The level-up
 * confirmation commits the view's AP/BP deltas through addPoints and pops. The reset option runs
 * HandleResetPoint, and the reset-success notification refreshes the view and shows a warning.
 * Switching out records a PlayerPrefs flag once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class PointDispatchMediator : ModuleMediator
{
    public new const string NAME = "PointDispatchMediator";

    private PointDispatchView theView;

    public PointDispatchMediator(PointDispatchView view) : base(NAME, view)
    {
        theView = view;
        // The push layout uses the wider 150 row spacing in the view.
        theView.ShowStyle = PointDispatchView.ViewType.PushType;
    }

    override public void OnRegister()
    {
        base.OnRegister();
    }

    override public IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = base.ListNotificationInterests();
        notificationInterests.Add("module_points_dispatch");
        notificationInterests.Add("menu_option_level_up_ok");
        notificationInterests.Add("menu_option_point_reset");
        notificationInterests.Add("module_player_point_reset_ok");

        return notificationInterests;
    }

    public override string GetModuleName()
    {
        return "module_points_dispatch";
    }
    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_deck");
    }

    public override void OnModuleSwitchedOut()
    {
        // usedResetPoint is written only while it is still 0, so the flag is saved on the first
        // switch out and left alone afterwards.
        if (PlayerPrefs.GetInt("usedResetPoint", 0) == 0)
        {
            PlayerPrefs.SetInt("usedResetPoint", 1);
            PlayerPrefs.Save();
        }
    }

    public void HandleResetPoint()
    {
        PlayerInfoProxy playerProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;

        // While the reset feature is locked, a one-button dialog shows the required unlock level,
        // and its callback does nothing.
        if (PlayerInfoProxy.IsResetPointFunctionUnlock() == false)
        {
            ConfirmationVO.ConfirmCallback confirmCallback = delegate(bool yes)
            {
            };

            ConfirmationVO confirmDialogVO = new ConfirmationVO(
            DataStr.getString("common.unlock.info2", new object[] { PlayerInfoProxy.GetResetPointFunctionUnlockLevel() }), string.Empty, 1, confirmCallback, false);

            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmDialogVO);
        }
        else
        {
            // When unlocked, the reset request goes out only if the player answers yes to the
            // item-use prompt.
            ConfirmCallback confirmCallback = delegate(bool yes)
            {
                if (yes)
                    playerProxy.ResetPoint();
            };

            UseItemConfirmationVO useItemVO = new UseItemConfirmationVO(string.Empty, UseItemConfirmationVO.pointResetItemID, 1, false, confirmCallback, UseItemConfirmationVO.UseItemType.NormalType);
            useItemVO.bForceConfirm = true;
            ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            // If the player holds fewer than one reset item, the button text changes to the
            // buy-and-use string. A missing ItemProxy leaves the default text.
            if (itemProxy != null)
            {
                if (itemProxy.GetItemCount(UseItemConfirmationVO.pointResetItemID) < 1)
                {
                    useItemVO.buttonText = DataStr.getString("confirmDialog.buyAnduse");
                }
            }

            this.SendNotification("module_use_item_prompt", useItemVO);
        }
    }

    /// <summary>
    /// Refilling the view from the returned player info also zeroes any pending deltas. The
    /// stat-reset warning then gains a second line when reStoreDeck is set.
    /// </summary>
    public void ResetPointSucc(ResetPointVO vo)
    {
        theView.SetContent(vo.playerInfo);
        string needPrompt = DataStr.getString("common.warning.statrest");
        if (vo.reStoreDeck)
        {
            needPrompt += "\n" + DataStr.getString("common.warning.desc");
        }

        ConfirmationVO.ConfirmCallback confirmCallback = delegate(bool yes)
        {
        };

        ConfirmationVO confirmDialogVO = new ConfirmationVO(needPrompt, string.Empty, 1, confirmCallback, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", confirmDialogVO);
    }

    override public void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_points_dispatch":
            {
                // The view is filled after Push, from the proxy's current data. The adjust-points
                // command message follows.
                Push(false, true);
                
                PlayerInfoProxy playerProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
                theView.SetContent(playerProxy.data);

                SendNotification("fte_command_msg", "fte_command_adjust_points");
                break;
            }
            case "menu_option_level_up_ok":
            {
                PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
                // The deltas are read from the view before Pop, so they match the allocation the
                // player made on screen.
                playerInfoProxy.addPoints(theView.DeltaAP, theView.DeltaBP);

                Pop(true);
                break;
            }
            case "menu_option_point_reset":
                HandleResetPoint();

                break;
            case "module_player_point_reset_ok":
            {
                // The body is cast with as, so a body of any other type reaches ResetPointSucc as
                // null.
                ResetPointVO resetPointVO = notification.Body as ResetPointVO;
                ResetPointSucc(resetPointVO);
                break;
            }
        }
    }

}
