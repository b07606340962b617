/*
 * Mediator for the multi-item purchase popup. On "show_buy_multi_item" it looks up the item by id
 * through ItemProxy, fills BuyMultiItemView with it and the default count, then shows the screen
 * mask and activates the view. The view's close event runs ClickCancel, which hides both again.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using PureMVC.Interfaces;
using UnityEngine;
using PrideRo;

public class BuyMultiItemMediator : ModuleMediator
{
    public new const string NAME = "BuyMultiItemMediator";
    /// <summary>
    /// Item found for the last show notification. It is replaced on every show.
    /// </summary>
    ItemVO item;

    public BuyMultiItemMediator(BuyMultiItemView view)
            : base(NAME, view)
    {
        view.closeHandler += ClickCancel;
    }

    public override string GetModuleName()
    {
        return "module_buy_multi_item";
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> interests = base.ListNotificationInterests();
        interests.Add("show_buy_multi_item");

        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "show_buy_multi_item":
                {
                    var vo = notification.Body as BuyMultiItemMessageVO;
                    var itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                    var foundItem = itemProxy.FindItem(vo.itemId);
                    item = foundItem;
                    // Content is set before the view is activated, so the popup appears already
                    // filled.
                    buyMultiItemView.SetContent(item, vo.defaultBuyCount);
                    _PushSelf();
                }
                break;
        }
    }

    public BuyMultiItemView buyMultiItemView
    {
        get { return ViewComponent as BuyMultiItemView; }
    }

    /// <summary>
    /// Counterpart of _PushSelf: turns off the screen mask that _PushSelf turned on and deactivates
    /// the view.
    /// </summary>
    private void _PopSelf()
    {
        MainContainer.ShowScreenMask(false, false);

        buyMultiItemView.gameObject.SetActive(false);
    }

    private void _PushSelf()
    {
		MainContainer.ShowScreenMask(true, false);

        buyMultiItemView.gameObject.SetActive(true);
    }

    public void ClickCancel(object obj, System.EventArgs arg)
    {
        _PopSelf();
    }
}
