/*
 * Mediates a prompt for using an item, possibly after buying the missing amount. A
 * "module_use_item_prompt" notification stores the request and either shows the prompt or settles
 * it at once. The use and close buttons then resolve the request, and a "useItemComplete"
 * notification reports the result of a use. The request's confirmCallBack is called through
 * _doCallback, which clears the stored request so that a later result finds nothing to report.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class UseItemPromptMediator : ModuleMediator {

	public const string NAME = "UserItemPromptMediator";
	
    public UseItemPromptMediator(UseItemPromptView view):base(NAME, view) {
        view.useItemHandler = this.useItemClick;
        UIEventListener.Get(view.closeObj).onClick = close;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    ItemProxy iProxy { get { return Facade.RetrieveProxy("ItemProxy") as ItemProxy; } }
    UseItemConfirmationVO useData;
    ItemVO itemData;

    public override IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();
        list.Add("module_use_item_prompt");
        list.Add("useItemComplete");
        return list;
    }

    public override string GetModuleName()
    {
        return "module_use_item_prompt";
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.ShowScreenMask(true);
    }

    public override void OnModuleSwitchedOut()
    {
        MainContainer.ShowScreenMask(false);
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_use_item_prompt":
                {
                    var data = notification.Body as UseItemConfirmationVO;
                    useData = data;
                    
                    var iproxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                    // If the item is unknown, nothing is shown and the callback is never called.
                    itemData = iproxy.FindItem(data.itemID);
                    if(itemData != null) {
                        // The prompt is shown when the player holds too few, the item is usable,
                        // or confirmation is forced. Otherwise (enough held of an unusable item)
                        // ComfirmUseItem reports success at once without sending a use request.
                        if(itemData.itemCount < useData.costCount || useData.bItemCanUse || useData.bForceConfirm) {
                            Push(true, true);

                            // set the content
                            useItemPromptView.SetContent(itemData, useData.costCount, useData.bItemCanUse, useData.itemType, useData.buttonText, useData.ignoreHave);
                        }else {
                            //direct
                            ComfirmUseItem();
                        }
                    }
                }
                break;
            case "useItemComplete": {
                    var idata = notification.Body as UserItemsVO;
                    _doCallback(idata.success);
                } break;
        }
    }

    public UseItemPromptView useItemPromptView {
        get { return ViewComponent as UseItemPromptView; }
    }

    public void useItemClick(GameObject obj) {
        var pproxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        
        bool bFull = false;
        // A full item type makes the item unusable for this request and brings up the full message
        // after the prompt closes.
        if (pproxy.IsItemFull(itemData.itemType))
        {
            useData.bItemCanUse = false;
            bFull = true;
        }

        if(useData.bItemCanUse && itemData.itemCount < useData.costCount) {

            // Only the shortfall is priced; e.g. needing 3, holding 1, at price 50 gives 2 × 50 =
            // 100 of the item's cost resource.
            int nRealNeedBuyCount = useData.costCount - itemData.itemCount;
            int nRealCosted = itemData.GetPriceSale() * nRealNeedBuyCount;
            int playerHave = pproxy.GetResourceByName(itemData.GetCostType());
            // Too little of that resource fails the request, closes the prompt and opens the
            // payment flow instead.
            if (playerHave < nRealCosted) {
                _doCallback(false);
                Pop(false);

                var bproxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
                bproxy.Payouts();
                return;
            }
        }
        Pop(false);
        
        ComfirmUseItem();

        if (bFull)
        {
            string promptString = pproxy.GetItemFullStringKey(itemData.itemType);
           ConfirmationVO confirmData = new ConfirmationVO( DataStr.getString(promptString), string.Empty,1);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmData);
        }

    }


    public void ComfirmUseItem() {
        // A usable item goes to ItemProxy as a use of one unit tagged with its source, and the
        // callback then waits for useItemComplete; an unusable one just reports success.
        if (useData.bItemCanUse) {
            var iproxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            var smproxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
            string curMd = smproxy.PeekModule();
            // The source tag is the top module's name. In battle it becomes "boss" or "cityEvent"
            // for those quest types; outside battle, in the questing module with a city-event
            // quest, it becomes "castle".
            string from = curMd;
            if (useData.bIsInBattle) {
                if (useData.questType == QuestType.boss) {
                    from = "boss";
                }
                if (useData.questType == QuestType.cityEvent) {
                    from = "cityEvent";
                }
            }else {
                if (curMd == "module_questing") {
                    var md = ApplicationFacade.Instance.RetrieveMediator("QuestingMediator") as QuestingMediator;
                    if (md.QuestEnterData != null && md.QuestEnterData.questType == QuestType.cityEvent) {
                        from = "castle";
                    }
                }
            }
            iproxy.UseItem(useData.itemID, 1, from);
        } else {
            _doCallback(true);
        }
    }

    public void close(GameObject obj) {
        // Closing counts as a refusal: the callback gets false before the prompt is removed.
        _doCallback(false);
        Pop(false);
    }

    void _doCallback(bool bTrue) {
        HDebug.Log("I am doing the useitem callback..............\n");
        if (useData != null && useData.confirmCallBack != null) {
            useData.confirmCallBack(bTrue);
        }
        // Cleared after the call, so each request is answered at most once.
        useData = null;
    }
}
