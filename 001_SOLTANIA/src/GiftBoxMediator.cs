/*
 * Drives the gift box module. On "module_gift_box" it closes the chest-gift view if that view is
 * open, pushes this module and fills the view with the gift list. On "module_gift_box_result" it
 * marks claimed gifts, but only while the module is active. It forwards single-gift and claim-all
 * requests to GiftBoxProxy. After content or results change it sends "set_side_bar_gray", so the
 * claim-all side button reflects whether every listed gift is claimed.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class GiftBoxMediator : ModuleMediator
{
    public new const string NAME = "GiftBoxMediator";

    public GiftBoxMediator(GiftBoxView view)
        : base(NAME, view)
    { }

    public override string GetModuleName()
    {
        return "module_gift_box";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        SoundHelper.PlaySFX("UI/GiftOpen");
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.SetOTABackground("bg_gift_box", true);
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifyList = base.ListNotificationInterests();
        notifyList.Add("module_gift_box");
        notifyList.Add("module_gift_box_result");
        notifyList.Add("menu_option_giftbox_claimall");
        return notifyList;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_gift_box":
                // 关闭宝箱莫奇
                var mediator = ApplicationFacade.Instance.RetrieveMediator("ChestGiftMediator") as ChestGiftMediator;
                // Requires ChestGiftMediator to be registered, since the retrieved mediator is
                // used without a null check.
                if (mediator.innerView.gameObject.activeSelf)
                {
                    mediator.Pop();
                }
                Push();

                GiftBoxVO retVO = notification.Body as GiftBoxVO;
                giftBoxView.SetContent(retVO, OnClaim);

                UpdateSideBar();
                break;
            case "module_gift_box_result":
                // Results are ignored unless isActive is true, so the view is only updated while
                // this module is the current one.
                if (isActive)
                {
                    GiftBoxResultVO resultVO = notification.Body as GiftBoxResultVO;
                    giftBoxView.SetResult(resultVO);
                    giftBoxView.UpdatePlayerInfo();
                    UpdateSideBar();
                }
                break;
            case "menu_option_giftbox_claimall":
                GiftBoxProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
                proxy.ClaimAllItem();
                break;

            default:
                break;
        }
    }

    public void UpdateSideBar()
    {
        // IsAllResultClaimed is true when every row reports claimed, and also when the list is
        // empty, so an empty box grays the "claimAll" button the same way a fully claimed one
        // does.
        SideButtonGrayVO vo = new SideButtonGrayVO("claimAll", giftBoxView.IsAllResultClaimed());
        SendNotification("set_side_bar_gray", vo);
    }

    public void OnClaim(GiftBoxItemVO item)
    {
        GiftBoxProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
        proxy.ClaimItem(item.giftGid);
    }

    public GiftBoxView giftBoxView
    {
        get
        {
            return ViewComponent as GiftBoxView;
        }
    }
}
