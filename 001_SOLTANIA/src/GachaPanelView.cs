/*
 * Builds the scrollable gacha list and its surrounding widgets. SetContent reuses or creates one
 * GachaItemView per entry, choosing the box or normal prefab, and hides views left over from
 * longer lists. It also places the optional banner first, scrolls to the focused entry and updates
 * the friend point and ticket counts. Update keeps a working copy of the entries, drops at most
 * one whose view reports expiry per frame, and refills the views so the rest move up. It also
 * repositions the table once after each SetContent, while item button presses reach
 * listItemClickHandler, which the mediator sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaPanelView : MonoBehaviour
{
    public GachaItemView gachaItemPrefab;
    public GachaItemView boxGachaItemPrefab;
    public GachaAdCard gachaAdPrefab;
    public GachaAdCard gachaAd;
    public Transform gachas;
    public BoxGachaFinalRewardDialog finalRewardDialogPrefab;
    private BoxGachaFinalRewardDialog finalReward;

    public GachaItemView.OnGachaClick listItemClickHandler;

    public UILabel fpCount;
    public UILabel ticketsCount;
    public UITable itemTable;

    public GameObject go_deckStatusRoot;
    public DeckStatus deckStatusPrefab;
    private DeckStatus deckStatus;

    public UIDraggablePanel dragPanel;
    public GachaRecentView gachaRecentView;
    public TierGachaRewardDialog tierGachaRewardDialogPrefab;
    private TierGachaRewardDialog tierGachaRewardDialog;

    public GameObject clicked1;
    public GameObject clicked2;
    public GameObject clicked3;

    public System.Action extraBonusCardClickCallBack;

    /// <summary>
    /// Last list passed to SetContent; Update does nothing until it is set.
    /// </summary>
    private GachaListVO gachaList;

    /// <summary>
    /// Views are kept across SetContent calls and matched to entries by index.
    /// </summary>
    private List<GachaItemView> gachaItemList = new List<GachaItemView>();

    /// <summary>
    /// Working copy of the entries that Update shrinks as entries expire, leaving the received
    /// array untouched.
    /// </summary>
    private List<GachaItemVO> activeGacha = new List<GachaItemVO>();

    /// <summary>
    /// Raised by SetContent so that Update repositions the table once on the next frame.
    /// </summary>
    public bool RepositionNow = true;

    void Awake()
    {
        // The deck status, banner card and both reward dialogs are created once here; the dialogs
        // start hidden.
        deckStatus = Instantiate(deckStatusPrefab) as DeckStatus;
        deckStatus.transform.parent = go_deckStatusRoot.transform;
        deckStatus.transform.localScale = Vector3.one;
        deckStatus.transform.localPosition = Vector3.zero;

        gachaAd = Instantiate(gachaAdPrefab) as GachaAdCard;
        gachaAd.transform.parent = itemTable.gameObject.transform;
        gachaAd.transform.localPosition = new Vector3(0, 0, 0);
        gachaAd.transform.localScale = new Vector3(1, 1, 1);
        

        tierGachaRewardDialog = Instantiate(tierGachaRewardDialogPrefab) as TierGachaRewardDialog;
        tierGachaRewardDialog.transform.parent = gachas.gameObject.transform;
        tierGachaRewardDialog.transform.localScale = Vector3.one;
        tierGachaRewardDialog.gameObject.SetActive(false);

        finalReward = PrideRo.Utils.AddChild<BoxGachaFinalRewardDialog>(gachas.gameObject.transform, finalRewardDialogPrefab);
        finalReward.gameObject.SetActive(false);

        // Each of these objects is optional and gets a handler only when assigned.
        if (clicked1 != null) UIEventListener.Get(clicked1).onClick = OnClick1;
        if (clicked2 != null) UIEventListener.Get(clicked2).onClick = OnClick2;
        if (clicked3 != null) UIEventListener.Get(clicked3).onClick = OnClick3;

    }

    void Update()
    {
        bool changed = false;
        if (gachaList == null) return;

        // adjustedGachaArr is the same list as activeGacha, so the removal persists. Bounding the
        // index by both counts skips hidden leftover views. Example: views A, B and C with B
        // expired leave [A, C]; view 1 is refilled with C, which clears its expiry, and view 2 is
        // hidden.
        List<GachaItemVO> adjustedGachaArr = activeGacha;
        for (int i = 0; i < gachaItemList.Count && i < adjustedGachaArr.Count; i++)
        {
            if (gachaItemList[i].IsExpired)
            {
                adjustedGachaArr.RemoveAt(i);
                changed = true;
                break;
            }
        }
        if (changed)
        {
            for (int i = 0; i < gachaItemList.Count; i++)
            {
                if (i < adjustedGachaArr.Count)
                {
                    GachaItemVO item = adjustedGachaArr[i];
                    gachaItemList[i].SetContent(item);
                }
                else
                {
                    gachaItemList[i].gameObject.SetActive(false);
                }
            }
        }
        
        if (RepositionNow)
        {
            RepositionNow = false;
            itemTable.Reposition();
        }
    }
    
    void OnEnable(){
        deckStatus.UpdateCardNum();
        
        if(itemTable != null){
            itemTable.Reposition();
        }

        // The recent-events view starts hidden every time and is shown again by the mediator on
        // getCachaEvent.
        gachaRecentView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hands the rewards to the toaster module as a ToasterVO; the mask is on only when final
    /// rewards follow, and the callback becomes the toaster's action handler.
    /// </summary>
    public void showExtraRewards(QuestRewardNewVO[] rewards, System.Action callback = null, bool hasFinalRewards = false) {
        
        Debug.Log("showExtraRewards");

        ToasterVO toasterVO = new ToasterVO();
        toasterVO.obj = rewards;
        toasterVO.isMask = hasFinalRewards;
        toasterVO.actionHandler = callback;

        ApplicationFacade.Instance.SendNotification("module_toaster", toasterVO);
    }

    public void ShowFinalRewards(QuestRewardNewVO[] rewards) {
        finalReward.gameObject.SetActive(true);
        finalReward.SetContent(rewards, "boxgacha.finalreward.receive");
    }

    public void SetContent(GachaListVO vo, bool resetPosition = true)
    {
        float adHeight = 18;
        float furthestOffset = 0;

        gachaList = vo;
        // A fresh copy, so removals in Update do not alter vo.gacha.
        activeGacha = vo.gacha != null ? new List<GachaItemVO>(vo.gacha) : new List<GachaItemVO>();

        // focusGachaId names either a tier as "ProcessGacha_" plus tierId or an entry as "Gacha_"
        // plus gachaId; the first matching entry becomes the scroll target.
        int focusIndex = -1;
        if (vo.gacha != null) {
            for (int i = 0; i < vo.gacha.Length; i++) {
                if ("ProcessGacha_" + vo.gacha[i].tierId == vo.focusGachaId) {
                    focusIndex = i;
                    break;
                } else if ("Gacha_" + vo.gacha[i].gachaId == vo.focusGachaId) {
                    focusIndex = i;
                    break;
                }
            }
        }

        if (vo.banner != null && vo.banner.Length > 0)
        {
            gachaAd.gameObject.SetActive(true);
            gachaAd.gameObject.transform.parent = itemTable.gameObject.transform;
            // Names are four digits and zero-padded: the banner is "0000" and items start at
            // "0005", so in name order the banner comes before every item.
            gachaAd.gameObject.name = "0000";
            gachaAd.SetAdContent(vo.banner[0]);
            
            // The focus offset starts at 164 with a banner and 0 without one; focusIndex 2 with a
            // banner gives 164 + 2 * 440 = 1044.
            furthestOffset = 180 - 16;
        }
        else
        {
            gachaAd.gameObject.SetActive(false);
            
            furthestOffset = 0;
        }

        if (resetPosition)
        {
            dragPanel.ResetPosition();

            if (focusIndex != -1 ) {
                itemTable.gameObject.transform.localPosition = new Vector3(itemTable.gameObject.transform.localPosition.x, furthestOffset + focusIndex * 440, itemTable.gameObject.transform.localPosition.z);
            }
        }


        int itemCount = vo.gacha != null ? vo.gacha.Length : 0;

        int k;
        for (k = 0; k < itemCount; k++)
        {
            GachaItemView gachaItem;
            if (k < gachaItemList.Count)
            {
                gachaItem = gachaItemList[k];
                // A reused view whose existing data differs in isBoxGacha is destroyed and
                // replaced at the same index by the other prefab; a view with no data yet is
                // reused as is.
                if (gachaItemList[k].data != null && (gachaItemList[k].data.isBoxGacha !=  vo.gacha[k].isBoxGacha))
                {
                    gachaItemList.RemoveAt(k);
                    Destroy(gachaItem.gameObject);
                    gachaItem = Instantiate(vo.gacha[k].isBoxGacha ? boxGachaItemPrefab : gachaItemPrefab) as GachaItemView;

                    gachaItemList.Insert(k, gachaItem);
                }
            }
            else
            {
                gachaItem = Instantiate(vo.gacha[k].isBoxGacha ? boxGachaItemPrefab : gachaItemPrefab) as GachaItemView;
                gachaItemList.Add(gachaItem);
            }
            gachaItem.transform.parent = itemTable.gameObject.transform;
            gachaItem.gameObject.name = (k+5).ToString("D4");
            gachaItem.transform.localPosition = new Vector3(0, 0, 0);
            gachaItem.transform.localScale = new Vector3(1, 1, 1);
            gachaItem.clickHandler = ItemClickHandler;

            gachaItem.setDoNotResetPositionAction(extraBonusCardClickCallBack);

            GachaItemVO item = vo.gacha[k];
            gachaItem.gameObject.SetActive(true);

            gachaItem.SetContent(item);
        }

        // Views beyond the new entry count are hidden rather than destroyed, so a longer list can
        // reuse them later.
        while (k < gachaItemList.Count)
        {
            gachaItemList[k++].gameObject.SetActive(false);
        }

        // playerInfo must be set on the list; a missing ticket item shows 0.
        fpCount.text = vo.playerInfo.friendPoint.ToString();
        ItemProxy itemProxy = (ItemProxy)ApplicationFacade.Instance.RetrieveProxy("ItemProxy");
        ItemVO curItem = itemProxy.FindItem(UseItemConfirmationVO.gachaTicketID);
        string curItemCount = curItem == null ? "0" : curItem.itemCount.ToString();
        ticketsCount.text = curItemCount;

        // The scroll is reset and moved by the same offset again after the items are filled.
        if (resetPosition)
        {
            dragPanel.ResetPosition();

            if (focusIndex != -1 ) {
                dragPanel.MoveRelative(new Vector3(0f, furthestOffset + focusIndex * 440, 0f));
            }
        }

        RepositionNow = true;
    }

    private void repostionAd()
    {
        Vector3 pos = gachaAd.transform.localPosition;
        gachaAd.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
    }

    /// <summary>
    /// Returns the first item's button for the gacha button hint, and null for any other hint or an
    /// empty list.
    /// </summary>
    public GameObject pingFTEObjext(string pingStr)
    {
        if (pingStr == "fte_hint_gacha_button")
        {
            if (gachaItemList.Count > 0)
            {
                return gachaItemList[0].button;
            }
        }
        return null;
    }

    private void ItemClickHandler(GachaItemVO gacha)
    {
        listItemClickHandler(gacha);
    }

    public void OnHomeClick(){
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }
    
    public void OnClick1(GameObject obj){
        ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.charm.confirmation"), "", 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }
    
    public void OnClick2(GameObject obj){
        ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.rune.confirmation"), "", 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }
    
    public void OnClick3(GameObject obj){
        ConfirmationVO vo = new ConfirmationVO(DataStr.getString("chrome.card.confirmation"), "", 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }
}
