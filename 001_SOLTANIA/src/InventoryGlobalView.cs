/*
 * Shows the global inventory as pages of 16 stack slots and lets the player collect one stack, the
 * current page or everything. SetContent expands an InventoryVO into StackData and a parallel
 * NumbersOfGlobal array. Reset must run after it, because the page count comes from StackData.
 * Page callbacks feed OnItemSelected, which sets CurrentSelectedData and CurrentSelectedDataIndex;
 * the collect requests read these and send them through ItemProxy. The matching *Completed methods
 * then edit StackData in place and refresh the pages, preview, status bar and side bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class InventoryGlobalView : MonoBehaviour
{
    /// <summary>
    /// Extra vertical space added to the page prefab's collider height when DraggablePages lays out
    /// the pages.
    /// </summary>
    public float PagesPadding = 10.0f;

    public UILabel ItemNumberLabel;
    public NumberAdjustmentController NumberAdjustment;
    public InventoryBackpackPage PagePrefab;
    private List<InventoryBackpackPage> Pages;
    /// <summary>
    /// Flat slot array shared by all pages: slot i is on page i / 16. A null entry is an empty
    /// slot, and the completion handlers null out collected slots.
    /// </summary>
    private QuestRewardNewVO[] StackData;
    private InventoryBackpackPage CurrentPage;
    private int CurrentPageIndex = 0;
    public CommonReward CurrentSelectedItem;
    private int CurrentSelectedItemIndex;
    private QuestRewardNewVO CurrentSelectedData;
    /// <summary>
    /// Index into both StackData and NumbersOfGlobal for the selected stack, or -1 when nothing is
    /// selected.
    /// </summary>
    private int CurrentSelectedDataIndex;
    public UIDraggablePages DraggablePages;
    public GameObject ItemPreviewRoot;
    public CommonReward ItemPreviewPrefab;
    private CommonReward ItemPreviewObj;
    public UILabel DescriptionLabel;
    public UIImageButton LootTrigger;
    public UIImageButton LootAllTrigger;
    public TopStatusBar TopBarPrefab;
    private TopStatusBar TopBar;
    private const float TRIGGER_CD_DURATION = 1.0f;
    /// <summary>
    /// Seconds left before LootTrigger may be re-enabled after a single collect; 0 means no
    /// cooldown is running.
    /// </summary>
    private float TriggerCDTimer;
    public const bool HAS_SUBSRIPTION_BOX = false;
    /// <summary>
    /// Per slot, how many of that stack's units are in global storage; the rest of the stack's
    /// count is local.
    /// </summary>
    private int[] NumbersOfGlobal;

    // Use this for initialization
    void Start()
    {
        // NGUI click listeners route the two buttons to the single-stack and collect-everything
        // requests.
        UIEventListener.Get(LootTrigger.gameObject).onClick = CollectItem;
        UIEventListener.Get(LootAllTrigger.gameObject).onClick = CollectAllItem;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTriggerCD();
    }

    /// <summary>
    /// Counts the cooldown down each frame. Once it reaches zero, it re-enables LootTrigger only if
    /// the amount in ItemNumberLabel is at least 1 and the selected item is not a special item.
    /// </summary>
    void UpdateTriggerCD()
    {
        if (TriggerCDTimer > 0)
        {
            TriggerCDTimer -= Time.deltaTime;
            if (TriggerCDTimer <= 0)
            {
                TriggerCDTimer = 0;

                // The label mirrors the number picker's value (see OnPlus, OnMinus and
                // OnValueChanged), so it is parsed here as the amount to collect.
                int useNum = int.Parse(ItemNumberLabel.text);
                if (CurrentSelectedData != null && null != CurrentSelectedData.extra && ItemProxy.isSpecialItem(CurrentSelectedData.extra.specialType))
                {
                    LootTrigger.isEnabled = false;
                }
                else
                {
                    LootTrigger.isEnabled = useNum >= 1;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the slot data. A null vo leaves StackData null, and Reset then shows a single empty
    /// page. The selection is dropped because its index may not match the new array.
    /// </summary>
    public void SetContent(InventoryVO vo)
    {
        StackData = null;

        if (vo != null)
        {
            NumbersOfGlobal = null;
            ExpandStackData(vo.properties, ref StackData);
            InventoryView.ExpandGlobalNumbersForStack(vo.properties, vo.numbersOfGlobal, ref NumbersOfGlobal);
        }

        CurrentSelectedData = null;
    }

    /// <summary>
    /// Rebuilds the paged view from StackData, goes back to page 0, re-wires the number picker and
    /// selects the first valid item, or clears the selection if there is none.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(true);

        if (Pages != null)
        {
            Pages.Clear();
        }

        int pages = 1;
        if (StackData != null && StackData.Length > 0)
        {
            // Ceiling division by 16 slots per page; for example, 17 stacks give (17 + 15) / 16 =
            // 2 pages and 16 stacks give 1.
            pages = (StackData.Length + 16 - 1) / 16;
            if (pages < 1)
            {
                pages = 1;
            }
        }

        BoxCollider t = PagePrefab.GetComponent<BoxCollider>();
        Vector3 size = t.size;
        // Each page's step is the prefab collider size plus PagesPadding on y.
        size.y += PagesPadding;
        DraggablePages.SetPages(pages, size, 3, CreatePageView, SetPageContent, PageSwitched);
        DraggablePages.SetCurrentPage(0);

        if (ItemPreviewObj == null)
        {
            // The preview object is created once and reused across resets until Clear destroys it.
            ItemPreviewObj = GameObject.Instantiate(ItemPreviewPrefab) as CommonReward;
        }

        ItemPreviewObj.transform.parent = ItemPreviewRoot.transform;
        ItemPreviewObj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        ItemPreviewObj.transform.localScale = Vector3.one;
        ItemPreviewObj.SetContent(null);

        NumberAdjustment.MinusClickedDelegate = OnMinus;
        NumberAdjustment.PlusClickedDelegate = OnPlus;
        NumberAdjustment.OnValueChanged = OnValueChanged;
        NumberAdjustment.Step = 1;

        bool success = false;
        if (CurrentPage != null)
        {
            // SelectNextValidItem with null starts from the beginning of the current page; when it
            // finds nothing, the explicit clear below resets the preview and picker.
            success = CurrentPage.SelectNextValidItem(null);
        }

        if (!success)
        {
            OnItemSelected(null, -1, false);
        }

        UpdateStatusBar();
    }

    public void UpdateStatusBar()
    {
        // Creates the top bar lazily, only once, hides all its components and wires only the
        // stack-number component to a click handler.
        if (TopBar == null && TopBarPrefab != null)
        {
            TopBar = GameObject.Instantiate(TopBarPrefab) as TopStatusBar;
            TopBar.transform.parent = transform;
            TopBar.transform.localScale = Vector3.one;
            TopBar.transform.localPosition = Vector3.zero;
            TopBar.HideAll();

            TopBar.SetClickResponse(EStatusComponentID.ESC_InventoryStackNum, OnTopBarComponentClicked);
        }

        if (TopBar != null)
        {
            TopBar.SetStatusValue(EStatusComponentID.ESC_Gold, null);
            TopBar.SetStatusValue(EStatusComponentID.ESC_FriendPoints, null);
            TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum, null);
        }
    }

    /// <summary>
    /// Enables or grays the side bar's collect-page button. A forceValue of 0 scans the current
    /// page's 16 slots for any stack with count &gt; 0; a positive value forces it enabled and a
    /// negative value forces it grayed.
    /// </summary>
    void UpdateToolBar(int forceValue)
    {
        bool hasItem = false;
        if (forceValue == 0)
        {
            // With no data there is nothing to scan, so no notification is sent at all.
            if (StackData == null) { return; }

            int startIndex = CurrentPageIndex * 16;
            int endIndex = Mathf.Min(StackData.Length, startIndex + 16);
            for (int i = startIndex; i < endIndex; i++)
            {
                if (StackData[i] != null && StackData[i].count > 0)
                {
                    hasItem = true;
                    break;
                }
            }
        }
        else
        {
            hasItem = forceValue > 0;
        }

        // The two notifications are opposites: enabled when hasItem is true, gray when it is
        // false.
        SideButtonActionVO vo = new SideButtonActionVO("collectPage", hasItem);
        ApplicationFacade.Instance.SendNotification("enable_side_bar", (object)vo);

        SideButtonGrayVO vo2 = new SideButtonGrayVO("collectPage", !hasItem);
        ApplicationFacade.Instance.SendNotification("set_side_bar_gray", (object)vo2);
    }

    /// <summary>
    /// Destroys the selected item, the preview and every page view, and drops the references. Reset
    /// recreates them later.
    /// </summary>
    public void Clear()
    {
        if (CurrentSelectedItem != null)
        {
            Destroy(CurrentSelectedItem.gameObject);
            CurrentSelectedItem = null;
        }

        if (ItemPreviewObj != null)
        {
            Destroy(ItemPreviewObj.gameObject);
            ItemPreviewObj = null;
        }

        if (Pages != null)
        {
            for (int i = 0; i < Pages.Count; i++)
            {
                if (Pages[i] != null && Pages[i].gameObject != null)
                {
                    Destroy(Pages[i].gameObject);
                    Pages[i] = null;
                }
            }

            Pages.Clear();
        }

        Pages = null;
        CurrentPage = null;
        CurrentSelectedData = null;
    }

    //stack sizes
    private int CalcStacksNum(QuestRewardNewVO[] src)
    {
        // Both helpers only forward to InventoryView's shared stack logic.
        int count = InventoryView.CalcStacksNum(src);
        return count;
    }

    private void ExpandStackData(QuestRewardNewVO[] src, ref QuestRewardNewVO[] result)
    {
        InventoryView.ExpandStackData(src, ref result);
    }

    //Pages related
    private bool CreatePageView(ref GameObject pageViewObj)
    {
        if (pageViewObj == null)
        {
            InventoryBackpackPage page = GameObject.Instantiate(PagePrefab) as InventoryBackpackPage;
            pageViewObj = page.gameObject;
            page.OnItemSelected = OnItemSelected;

            if (Pages == null)
            {
                Pages = new List<InventoryBackpackPage>();
            }
            Pages.Add(page);

            return true;
        }
        return false;
    }
    /// <summary>
    /// DraggablePages callback that fills a page view with the 16 slots starting at page * 16. It
    /// passes null when StackData is missing or shorter than the offset.
    /// </summary>
    private void SetPageContent(int page, ref GameObject pageViewObj)
    {
        if (pageViewObj == null)
        {
            return;
        }

        InventoryBackpackPage backpackPage = pageViewObj.GetComponent<InventoryBackpackPage>();
        if (backpackPage == null)
        {
            return;
        }

        int offset = page * 16;
        if (StackData == null || StackData.Length < offset)
        {
            backpackPage.SetContent(null, offset, true);
        }
        else
        {
            backpackPage.SetContent(StackData, offset, true);
        }
    }

    /// <summary>
    /// The picker passes its value by reference; OnPlus and OnMinus adjust it by one step and
    /// mirror it into ItemNumberLabel.
    /// </summary>
    private void OnPlus(ref float current, float step)
    {
        current += step;
        ItemNumberLabel.text = current.ToString();
    }
    private void OnMinus(ref float current, float step)
    {
        current -= step;
        ItemNumberLabel.text = current.ToString();
    }

    /// <summary>
    /// Keeps LootTrigger disabled with no selection or a special item. Otherwise it enables it only
    /// for an amount of at least 1, and only once the collect cooldown has expired.
    /// </summary>
    private void OnValueChanged(float current)
    {
        ItemNumberLabel.text = current.ToString();

        if (CurrentSelectedData == null)
        {
            LootTrigger.isEnabled = false;
        }
        else
        {
            if (CurrentSelectedData.extra != null  && ItemProxy.isSpecialItem(CurrentSelectedData.extra.specialType))
            {
                LootTrigger.isEnabled = false;
            }
            else
            {
                LootTrigger.isEnabled = current >= 1 && TriggerCDTimer <= 0;
            }
        }
    }

    /// <summary>
    /// Requests collection of the picker's amount from the selected stack. Amounts below 1 are
    /// ignored, and the result arrives later through CollectItemCompleted.
    /// </summary>
    void CollectItem(GameObject obj)
    {
        int useAmount = (int)NumberAdjustment.CurrentValue;
        if (useAmount < 1) { return; }

        //deck full check
        if (CurrentSelectedData.card != null && CurrentSelectedData.card.canExceed == 0)
        {
            PlayerInfoProxy playerProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            if (playerProxy.WarnCardFull(false, useAmount))
            {
                ApplicationFacade.Instance.SendNotification("notification_full_deck_stop");
                return;
            }
        }


        // Disables the button and starts the 1-second cooldown that UpdateTriggerCD counts down,
        // so repeated clicks cannot send duplicate requests.
        LootTrigger.isEnabled = false;
        TriggerCDTimer = TRIGGER_CD_DURATION;

        ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        int itemType = 0;
        int itemId = 0;
        int lv = 0;
        // Cards are sent as type 2 with their id and level; other items are sent as type 1 with
        // extra.subtype and level 0.
        if (CurrentSelectedData.card != null)
        {
            itemType = 2;
            itemId = CurrentSelectedData.card.id;
            lv = CurrentSelectedData.card.level;
        }
        else
        {
            itemType = 1;
            itemId = CurrentSelectedData.extra.subtype;
        }
        itemProxy.CollectGlobalInventoryItem(itemType, itemId, useAmount, lv);
    }

    void CollectAllItem(GameObject obj)
    {
        CollectPage(true);
    }

    void UpdateOriginalData(int index, int num)
    {
        if (index >= 0 && index < StackData.Length)
        {
            if (num <= 0)
            {
                StackData[index] = null;
            }
            else
            {
                StackData[index].count = num;
                if (StackData[index].card != null)
                {
                    StackData[index].card.count = num;
                }
                else if (StackData[index].extra != null)
                {
                    StackData[index].extra.count = num;
                }
            }
        }
    }
    /// <summary>
    /// Applies a successful single collect to local data. Failure leaves everything unchanged.
    /// </summary>
    public void CollectItemCompleted(bool bSuc)
    {
        if (bSuc)
        {
            int itemNumber = (int)NumberAdjustment.CurrentValue;
            // Subtracts the collected amount from the stack. Local units are treated as removed
            // first: with count 10 and 4 global, collecting 5 leaves count 5 and global 4, while
            // collecting 7 leaves count 3 and lowers global to 3.
            CurrentSelectedData.Add(-itemNumber);

            int numberOfGlobalRemained = 0;
            if (NumbersOfGlobal != null)
            {
                numberOfGlobalRemained = NumbersOfGlobal[CurrentSelectedDataIndex];
                if (CurrentSelectedData.count <= numberOfGlobalRemained)
                {
                    //removed only from global storage
                    NumbersOfGlobal[CurrentSelectedDataIndex] = CurrentSelectedData.count;
                }
            }

            // An emptied stack has its count pinned at 0 and its slot nulled, so the pages show it
            // as empty.
            if (CurrentSelectedData.count <= 0)
            {
                CurrentSelectedData.SetCount(0);
                StackData[CurrentSelectedDataIndex] = null;
            }

            if (CurrentSelectedItem != null)
            {
                CurrentSelectedItem.Refresh();
            }

            // After an emptied stack, selection moves to the next valid item on the current page.
            // A partly collected stack stays selected, and reselecting it refreshes the preview,
            // text and picker limits.
            if (CurrentSelectedData.count <= 0)
            {
                CurrentSelectedData = null;
                bool success = CurrentPage.SelectNextValidItem(CurrentSelectedItem, true);
                if (!success)
                {
                    OnItemSelected(null, -1, false);
                }
            }
            else
            {
                OnItemSelected(CurrentSelectedItem, CurrentSelectedDataIndex, false);
            }

            UpdateStatusBar();
            UpdateToolBar(0);
        }
    }

    /// <summary>
    /// After collect-all, every slot except special items is emptied. Reset then rebuilds the
    /// pages, which can shrink the page count.
    /// </summary>
    public void CollectAllItemsCompleted()
    {
        if (StackData != null)
        {
            for (int i = 0; i < StackData.Length; i++)
            {
                if (StackData[i] != null && null != StackData[i].extra && ItemProxy.isSpecialItem(StackData[i].extra.specialType))
                {
                    continue;
                }

                StackData[i] = null;
            }
        }

        OnItemSelected(null, -1, false);
        Reset();
    }

    /// <summary>
    /// Builds a comma-separated request of "type_id[:level]:amount" entries for the current page,
    /// or for every slot when all is true. Special items are skipped.
    /// </summary>
    public void CollectPage(bool all = false)
    {
        if (StackData == null) { return; }

        string items = String.Empty;
        int totalCards = 0;
        int startIndex = all ? 0 : CurrentPageIndex * 16;
        int endIndex = all ? StackData.Length : Mathf.Min(StackData.Length, startIndex + 16);

        int itemType = -1;
        int itemId = -1;
        int itemLv = -1;
        int amount = 0;
        for (int i = startIndex; i < endIndex; i++)
        {
            // Only adjacent slots with the same item are merged into one entry. For example, cards
            // (7, level 2, 3 units) and (7, level 2, 5 units) in a row give "2_7:2:8", and an item
            // with subtype 4 and 6 units after them gives "2_7:2:8,1_4:6".
            if (StackData[i] == null) { continue; }

            if (StackData[i].extra != null)
            {
                if (ItemProxy.isSpecialItem(StackData[i].extra.specialType))
                {
                    continue;
                }

                if (itemType == 1 && itemId == StackData[i].extra.subtype)
                {
                    amount += StackData[i].count;
                }
                else
                {
                    // When a different item starts, the pending entry is flushed into items before
                    // its type, id, level and amount are replaced.
                    if (itemType != -1)
                    {
                        if (items.Length > 0) { items += ","; }
                        string newInfoStr = items + itemType.ToString() + "_" + itemId;
                        if (itemType == 2)
                        {
                            newInfoStr += ":" + itemLv;
                        }
                        newInfoStr += ":" + amount;

                        items = newInfoStr;
                    }

                    itemType = 1;
                    itemId = StackData[i].extra.subtype;
                    itemLv = -1;
                    amount = StackData[i].count;
                }

            }
            else if (StackData[i].card != null)
            {
                // Every card unit on the page or in the inventory is counted for the vault-full
                // check below, whether or not it merges with the previous slot.
                totalCards += StackData[i].count;

                if (itemType == 2 && itemId == StackData[i].card.id && itemLv == StackData[i].card.level)
                {
                    amount += StackData[i].count;
                }
                else
                {
                    if (itemType != -1)
                    {
                        if (items.Length > 0) { items += ","; }
                        string newInfoStr = items + itemType.ToString() + "_" + itemId;
                        if (itemType == 2)
                        {
                            newInfoStr += ":" + itemLv;
                        }
                        newInfoStr += ":" + amount;

                        items = newInfoStr;
                    }

                    itemType = 2;
                    itemId = StackData[i].card.id;
                    itemLv = StackData[i].card.level;
                    amount = StackData[i].count;
                }
            }
        }

        // A full vault blocks the whole request and sends the stop notification instead.
        if (totalCards > 0)
        {
            PlayerInfoProxy playerProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            if (playerProxy.ValutFullWarning(false, totalCards))
            {
                ApplicationFacade.Instance.SendNotification("notification_full_deck_stop");
                return;
            }
        }

        // Flushes the last pending entry, which the loop never writes.
        if (itemType != -1)
        {
            if (items.Length > 0) { items += ","; }
            string newInfoStr = items + itemType.ToString() + "_" + itemId;
            if (itemType == 2)
            {
                newInfoStr += ":" + itemLv;
            }
            newInfoStr += ":" + amount;
            items = newInfoStr;
        }

        ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        // Nothing is sent when no eligible stack was found.
        if (itemProxy != null && items.Length > 0)
        {
            itemProxy.CollectGlobalInventoryPage(items);
        }
    }

    /// <summary>
    /// After a page collect, it empties the current page's slots except special items, repaints
    /// that page and clears the selection. It passes -1 to UpdateToolBar, which grays the
    /// collect-page button without rescanning.
    /// </summary>
    public void CollectPageCompleted()
    {
        int offset = CurrentPageIndex * 16;
        int endIndex = Mathf.Min(StackData.Length, offset + 16);
        for (int i = offset; i < endIndex; i++)
        {
            if (StackData[i] != null && null != StackData[i].extra && ItemProxy.isSpecialItem(StackData[i].extra.specialType))
            {
                continue;
            }

            StackData[i] = null;
        }

        CurrentPage.SetContent(StackData, offset, true);

        OnItemSelected(null, -1, false);
        UpdateStatusBar();
        UpdateToolBar(-1);
    }

    /// <summary>
    /// DraggablePages callback for page changes: it records the new page. If the selected stack's
    /// index lies on that page, it re-highlights that stack there; it then updates the side bar for
    /// that page.
    /// </summary>
    void PageSwitched(int pageIdx, GameObject pageView)
    {
        CurrentPageIndex = pageIdx;
        CurrentPage = pageView.GetComponent<InventoryBackpackPage>();

        if (CurrentSelectedData != null)
        {
            bool sameData = InventoryView.IsItemInPage(pageIdx, CurrentSelectedDataIndex);
            if (sameData)
            {
                CurrentPage.SelectItem(CurrentSelectedData);
            }
        }

        UpdateToolBar(0);
    }

    /// <summary>
    /// Central selection handler used by pages, completions and PingCard. It moves the highlight,
    /// tells every page which item is selected, and then either shows the stack at index in the
    /// preview and description or clears both for a negative index.
    /// </summary>
    void OnItemSelected(CommonReward item, int index, bool onlySelect = false)
    {
        if (CurrentSelectedItem != null)
        {
            CurrentSelectedItem.Highlight(false);
        }
        CurrentSelectedItem = item;
        CurrentSelectedDataIndex = index;

        // Pages must already exist; every page gets the same selected item so only one highlight
        // exists across pages.
        foreach (InventoryBackpackPage p in Pages)
        {
            p.SelectedItem = CurrentSelectedItem;
        }

        if (item != null)
        {
            item.Highlight(true);
        }

        if (index >= 0)
        {
            CurrentSelectedData = StackData[index];
            // Here the button is enabled only for non-special, non-card items with a positive
            // count.
            LootTrigger.isEnabled = CurrentSelectedData != null && null != CurrentSelectedData.extra && !ItemProxy.isSpecialItem(CurrentSelectedData.extra.specialType) 
                && CurrentSelectedData.count > 0;

            ItemPreviewObj.SetContentCustomly(CurrentSelectedData, true, false, true, false);

            if (CurrentSelectedData.extra != null)
            {
                // The bracketed hex codes set text colors in the label markup.
                string text = "[FFF1A4]" + CurrentSelectedData.extra.fix_name + "\n[FFFFFF]" + CurrentSelectedData.extra.fix_desc;
                Utils.SetLabel(DescriptionLabel, text);
            }
            else if (CurrentSelectedData.card != null)
            {
                string cardName = DataStr.getString("card.name." + CurrentSelectedData.card.id);
                string skillName = DataStr.getString("skill.name." + CurrentSelectedData.card.skillId);
                string skillDescription = DataStr.getString("skill.desc." + CurrentSelectedData.card.skillId);

                //if is in global, bracket the unit amount.
                int numberOfGlobalRemained = NumbersOfGlobal[index];
                int numberOfLocalRemained = CurrentSelectedData.count - numberOfGlobalRemained;

                string text = "[FFF1A4]" + cardName
                    + (numberOfGlobalRemained > 0 ? "\n[E08000]" + DataStr.getString("common.tag.crossRealmItem", numberOfGlobalRemained) : string.Empty)
                    + (numberOfLocalRemained > 0 ? "\n[E08000]" + DataStr.getString("common.tag.localItem", numberOfLocalRemained) : string.Empty)
                    + "\n[FFF1A4]" + DataStr.getString("common.card.lv", CurrentSelectedData.card.level) + "\n[FFF1A4]" + skillName + "\n[FFFFFF]" + skillDescription;
                Utils.SetLabel(DescriptionLabel, text);
            }
        }
        else
        {
            ItemPreviewObj.SetContentCustomly(null, false, false, true, false);
            DescriptionLabel.text = String.Empty;

            CurrentSelectedData = null;
            CurrentSelectedDataIndex = -1;
        }

        // Picker limits always follow the new selection, including the cleared case.
        ResetNumberAjustment(CurrentSelectedData);

        if (CurrentSelectedData != null)
        {
            if (CurrentSelectedData.extra != null)
            {
                InventoryView.PlayInventorySFX(1, CurrentSelectedData.extra.subtype);
            }
            else if (CurrentSelectedData.card != null)
            {
                InventoryView.PlayInventorySFX(1, -1);
            }
        }
    }

    /// <summary>
    /// With a non-empty stack, the picker runs from 1 to the smaller of the stack capacity and the
    /// unit count; for example, capacity 5 and count 12 give a range of 1 to 5. Without one, both
    /// bounds are 0. The value starts at the minimum.
    /// </summary>
    void ResetNumberAjustment(QuestRewardNewVO crtSelectedData)
    {
        NumberAdjustment.Min = 0;

        int max = 0;
        int unitCount = 0;
        if (crtSelectedData != null && crtSelectedData.count > 0)
        {
            NumberAdjustment.Min = 1;

            max = InventoryView.CalcStackCapacity(crtSelectedData);
            unitCount = crtSelectedData.count;

        }
        NumberAdjustment.Max = Mathf.Min(max, unitCount);

        NumberAdjustment.SetCurrent(NumberAdjustment.Min);
    }

    /// <summary>
    /// Only the inventory stack-number component has a handler; clicking it shows a confirmation
    /// dialog.
    /// </summary>
    void OnTopBarComponentClicked(EStatusComponentID id)
    {
        switch (id)
        {
            case EStatusComponentID.ESC_InventoryStackNum:
                {
                    ConfirmationVO surrenderVO = new ConfirmationVO(DataStr.getString("chrome.backpackSpace.confirmation"),
                        string.Empty,
                        1, null, false);
                    ApplicationFacade.Instance.SendNotification("showConfirmation", surrenderVO);
                }
                break;
        }
    }

    /// <summary>
    /// Finds the first page that holds the card with this id, switches to that page and selects it.
    /// It does nothing if that card's data is already selected, and clears the selection if no page
    /// has it.
    /// </summary>
    public void PingCard(string cardid)
    {
        int indexInPage = 0;
        for (int pageIdx = 0; pageIdx < Pages.Count; pageIdx++)
        {
            CommonReward g = Pages[pageIdx].SelectItem(Convert.ToInt32(cardid), ref indexInPage);
            if (g != null)
            {
                //check if this card has been selected
                if (CurrentSelectedData == g.Data)
                {
                    return;
                }

                DraggablePages.SetCurrentPage(pageIdx);
                // The global slot index is the page's base offset plus the position inside the
                // page; for example, position 5 on page 2 gives 37.
                OnItemSelected(g, 16 * pageIdx + indexInPage);
                // Clearing the page's selected item first makes OnItemClicked treat the click as a
                // new selection.
                CurrentPage.SelectedItem = null;
                CurrentPage.OnItemClicked(g.gameObject);
                return;
            }
        }

        OnItemSelected(null, -1);
    }

    /// <summary>
    /// Maps the two fixed names to the plus button and the collect button; any other name gives
    /// null.
    /// </summary>
    public GameObject GetPingObjectByName(string objname)
    {
        if (objname == "module_global_inventory_plus_button_2410")
        {
            return NumberAdjustment.PlusButton.gameObject;
        }
        else if (objname == "module_global_inventory_collect_button")
        {
            return LootTrigger.gameObject;
        }
        return null;
    }
}
