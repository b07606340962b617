/*
 * Presents a paged backpack inventory: item records are split into display stacks, sixteen slots
 * to a page in a draggable pager, and the selected stack drives a preview, a description, a
 * quantity picker and a use button. SetContent only replaces the data; Reset then sizes the pages
 * from StackData and the unlocked slot count and selects the first valid item. NumbersOfGlobal is
 * built alongside StackData and gives each stack's cross-realm share. A use goes out through
 * ItemProxy, and UseItemCompleted either shows a rewards dialog and reloads the inventory or takes
 * the used amount off the selected stack locally.
 */
using System;
using System.Collections.Generic;
using PrideRo;
using UnityEngine;

public class InventoryView : MonoBehaviour
{
	/// <summary>
	/// Cooldown length in seconds after a use; DoUseItem assigns the same value, 1f, to
	/// TriggerCDTimer.
	/// </summary>
	private const float TRIGGER_CD_DURATION = 1f;

	/// <summary>
	/// Extra vertical space added to the page prefab's collider height to give the pager's page
	/// size.
	/// </summary>
	public float PagesPadding = 10f;

	public UILabel ItemNumberLabel;

	public NumberAdjustmentController NumberAdjustment;

	public InventoryBackpackPage PagePrefab;

	/// <summary>
	/// Every page view built by CreatePageView; OnItemSelected hands the selected view to each of
	/// them, and Clear destroys them.
	/// </summary>
	private List<InventoryBackpackPage> Pages = null;

	/// <summary>
	/// Display stacks from ExpandStackData, one entry per slot in order; a used-up stack is set to
	/// null in place so later indices keep their positions.
	/// </summary>
	private List<QuestRewardNewVO> StackData = null;

	/// <summary>
	/// Built alongside StackData: entry i is how many units of stack i are cross-realm, and the
	/// rest of that stack's count is local.
	/// </summary>
	private int[] NumbersOfGlobal = null;

	private InventoryBackpackPage CurrentPage = null;

	/// <summary>
	/// -1 until PageSwitched reports a page.
	/// </summary>
	private int CurrentPageIndex = -1;

	public CommonReward CurrentSelectedItem = null;

	/// <summary>
	/// Index of the selected stack in StackData and NumbersOfGlobal, or -1 when nothing is
	/// selected.
	/// </summary>
	private int CurrentSelectedDataIndex = -1;

	private QuestRewardNewVO CurrentSelectedData = null;

	public UIDraggablePages DraggablePages = null;

	public GameObject ItemPreviewRoot = null;

	public CommonReward ItemPreviewPrefab = null;

	private CommonReward ItemPreviewObj = null;

	public UILabel DescriptionLabel;

	public UIImageButton UseItemTrigger = null;

	public TopStatusBar TopBarPrefab = null;

	private TopStatusBar TopBar = null;

	public ChestRewardsDialog ChestAdditionalRewardsDialogPrefab = null;

	private ChestRewardsDialog ChestAdditionalRewardsDialog = null;

	public GemsConfirm addPromotePrefab;

	private GemsConfirm addPromote;

	/// <summary>
	/// Gem price of the next unlock, keyed by the current slot count written as a decimal string.
	/// </summary>
	public Dictionary<string, int> slotCost;

	/// <summary>
	/// Unlocked slot count; UnlockPages adds 16 for each page.
	/// </summary>
	private int slotNum;

	/// <summary>
	/// Whether the selected item may be used from this screen; combined with the count and the
	/// cooldown to enable the use button.
	/// </summary>
	private bool bCanUseHere;

	/// <summary>
	/// Seconds left on the use cooldown; 0 means ready.
	/// </summary>
	private float TriggerCDTimer = 0f;

	/// <summary>
	/// Creates the gem confirmation dialog once, under this view, and keeps it hidden until
	/// RequestUnlockPages gives it a price and a callback.
	/// </summary>
	private void Awake()
	{
		addPromote = UnityEngine.Object.Instantiate(addPromotePrefab) as GemsConfirm;
		addPromote.transform.parent = base.transform;
		addPromote.transform.localPosition = new Vector3(0f, 0f, -600f);
		addPromote.gameObject.SetActive(false);
	}

	private void Start()
	{
		UIEventListener.Get(UseItemTrigger.gameObject).onClick = UseItem;
	}

	private void Update()
	{
		UpdateTriggerCD();
	}

	/// <summary>
	/// Counts the cooldown down by frame time. At zero it enables the button only if the item is
	/// usable here and the quantity label parses to at least 1; the label mirrors the picker
	/// because OnPlus, OnMinus and OnValueChanged write it, so a label of "0" keeps the button off.
	/// </summary>
	private void UpdateTriggerCD()
	{
		if (TriggerCDTimer > 0f)
		{
			TriggerCDTimer -= Time.deltaTime;
			if (TriggerCDTimer <= 0f)
			{
				TriggerCDTimer = 0f;
				int count = int.Parse(ItemNumberLabel.text);
				UseItemTrigger.isEnabled = (bCanUseHere && count >= 1);
			}
		}
	}

	/// <summary>
	/// Only the data model changes here; views are rebuilt by Reset. A null vo leaves StackData and
	/// NumbersOfGlobal null, which Reset shows as one page, and keeps the previous slotNum and
	/// slotCost. The selection is dropped in both cases.
	/// </summary>
	public void SetContent(InventoryVO vo)
	{
		if (StackData != null)
		{
			StackData.Clear();
			StackData = null;
			NumbersOfGlobal = null;
		}
		if (vo != null)
		{
			InventoryView.ExpandStackData(vo.properties, ref StackData);
			// Makes the expansion allocate a fresh array; if the source arrays are null or differ
			// in length it returns early and this stays null, which OnItemSelected treats as all
			// units local.
			NumbersOfGlobal = null;
			InventoryView.ExpandGlobalNumbersForStack(vo.properties, vo.numbersOfGlobal, ref NumbersOfGlobal);
			slotNum = vo.slotNum;
			slotCost = vo.slotCost;
		}
		CurrentSelectedData = null;
		CurrentSelectedDataIndex = -1;
	}

	/// <summary>
	/// Page count is the larger of stack count and unlocked slots, rounded up to whole pages of 16:
	/// 20 stacks with 32 slots give (32+15)/16 = 2 pages, 33 stacks give 3. No data means one page.
	/// </summary>
	public void Reset(bool resetStatusBar = true)
	{
		base.gameObject.SetActive(true);
		int pageNum = 1;
		if (StackData != null && StackData.Count > 0)
		{
			pageNum = (Mathf.Max(StackData.Count, slotNum) + 16 - 1) / 16;
			if (pageNum < 1)
			{
				pageNum = 1;
			}
		}
		// Page spacing in the pager is the prefab's collider size, taller by PagesPadding.
		BoxCollider pageCollider = PagePrefab.GetComponent<BoxCollider>();
		Vector3 size = pageCollider.size;
		size.y += PagesPadding;
		DraggablePages.SetPages(pageNum, size, 3, CreatePageView, SetPageContent, PageSwitched);
		DraggablePages.SetCurrentPage(0);
		// The preview is created once and reused across resets; only Clear destroys it.
		if (ItemPreviewObj == null)
		{
			ItemPreviewObj = (UnityEngine.Object.Instantiate(ItemPreviewPrefab) as CommonReward);
		}
		ItemPreviewObj.transform.parent = ItemPreviewRoot.transform;
		ItemPreviewObj.transform.localPosition = new Vector3(0f, 0f, -1f);
		ItemPreviewObj.transform.localScale = Vector3.one;
		ItemPreviewObj.SetContent(null);
		NumberAdjustment.MinusClickedDelegate = OnMinus;
		NumberAdjustment.PlusClickedDelegate = OnPlus;
		NumberAdjustment.OnValueChanged = OnValueChanged;
		NumberAdjustment.Step = 1f;
		// CurrentPage is only assigned in PageSwitched, so it must be set by now. When the page
		// has no valid item the selection is cleared explicitly so preview, description and picker
		// are emptied.
		bool selected = CurrentPage.SelectNextValidItem(null);
		if (!selected)
		{
			OnItemSelected(null, -1);
		}
		if (resetStatusBar)
		{
			UpdateStatusBar();
		}
	}

	/// <summary>
	/// Creates the top bar on first use with all parts hidden and only the inventory-stack counter
	/// clickable, then refreshes gold, friend points and card count on every call.
	/// </summary>
	private void UpdateStatusBar()
	{
		if (TopBar == null && TopBarPrefab != null)
		{
			TopBar = (UnityEngine.Object.Instantiate(TopBarPrefab) as TopStatusBar);
			TopBar.transform.parent = base.transform;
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
	/// Counts non-null entries with a positive count: [null, count 3, count 0] gives 1.
	/// </summary>
	public static int GetValidStackNum(QuestRewardNewVO[] StackData)
	{
		int validNum = 0;
		if (StackData != null)
		{
			for (int i = 0; i < StackData.Length; i++)
			{
				QuestRewardNewVO data = StackData[i];
				if (data != null && data.count > 0)
				{
					validNum++;
				}
			}
		}
		return validNum;
	}

	/// <summary>
	/// Applies an unlock locally: each page adds 16 slots and one pager page, so 2 pages raise
	/// slotNum by 32.
	/// </summary>
	public void UnlockPages(int pageNum)
	{
		slotNum += pageNum * 16;
		DraggablePages.AddPages(pageNum);
		UpdateStatusBar();
	}

	/// <summary>
	/// Looks up the price for the current slot count. A price of 0 or more opens the gem
	/// confirmation, which calls Unlock on accept; a missing or negative price shows the
	/// no-more-unlocks message. With no cost table or zero slots nothing happens.
	/// </summary>
	public void RequestUnlockPages()
	{
		if (slotCost != null && slotNum > 0)
		{
			int value = 0;
			bool found = slotCost.TryGetValue(slotNum.ToString(), out value);
			if (found && value >= 0)
			{
				if (addPromote != null)
				{
					addPromote.SetContent(value, DataStr.getString("unlock.gem.confirmation"), Unlock);
				}
			}
			else
			{
				ConfirmationVO notificationVO = new ConfirmationVO(DataStr.getString("unlock.feedback.failedNomore"), string.Empty, 1, null, true);
				ApplicationFacade.Instance.SendNotification("showConfirmation", notificationVO);
			}
		}
	}

	/// <summary>
	/// Only sends the request through ItemProxy; this view's slot and page counts change in
	/// UnlockPages.
	/// </summary>
	private void Unlock()
	{
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		if (itemProxy != null)
		{
			itemProxy.UnlockNewPage();
		}
	}

	/// <summary>
	/// Destroys the selected item view, the preview and every page object and resets page and
	/// selection indices. StackData, NumbersOfGlobal and slot data are kept for the next Reset.
	/// </summary>
	public void Clear()
	{
		if (CurrentSelectedItem != null)
		{
			UnityEngine.Object.Destroy(CurrentSelectedItem.gameObject);
			CurrentSelectedItem = null;
		}
		if (ItemPreviewObj != null)
		{
			UnityEngine.Object.Destroy(ItemPreviewObj.gameObject);
			ItemPreviewObj = null;
		}
		if (Pages != null)
		{
			for (int i = 0; i < Pages.Count; i++)
			{
				if (Pages[i] != null && Pages[i].gameObject != null)
				{
					UnityEngine.Object.Destroy(Pages[i].gameObject);
				}
				Pages[i] = null;
			}
			Pages.Clear();
		}
		Pages = null;
		CurrentPage = null;
		CurrentPageIndex = -1;
		CurrentSelectedData = null;
		CurrentSelectedDataIndex = -1;
	}

	/// <summary>
	/// Units per display stack. A card forms one stack with its whole count. An item uses its
	/// configured stack size, or its whole count when that size is 0 or less or the config is
	/// missing (logged). Null, or an entry with neither card nor extra, gives 0.
	/// </summary>
	public static int CalcStackCapacity(QuestRewardNewVO data)
	{
		if (data == null)
		{
			return 0;
		}
		if (data.card != null)
		{
			bool stackAll = true;
			if (stackAll)
			{
				return data.count;
			}
			return 1;
		}
		if (data.extra != null)
		{
			int capacity = 1;
			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			ItemVO itemConfig = itemProxy.GetItemConfig(data.extra.subtype);
			if (itemConfig != null)
			{
				capacity = itemConfig.stack;
				if (capacity <= 0)
				{
					capacity = data.count;
				}
				return capacity;
			}
			UnityEngine.Debug.LogError("Can't find the item config: " + data.extra.subtype + " Please check the ItemService.getItemConfig!");
			return data.count;
		}
		return 0;
	}

	/// <summary>
	/// Ceiling of count over capacity: 25 units with capacity 10 give (25+9)/10 = 3 stacks.
	/// </summary>
	public static int CalcStackNum(QuestRewardNewVO data)
	{
		if (data == null)
		{
			return 0;
		}
		int capacity = CalcStackCapacity(data);
		int stackNum = (data.count + capacity - 1) / capacity;
		return stackNum;
	}

	/// <summary>
	/// Total stacks over all entries; this is the length of the expanded arrays.
	/// </summary>
	public static int CalcStacksNum(QuestRewardNewVO[] src)
	{
		int total = 0;
		for (int i = 0; i < src.Length; i++)
		{
			total += CalcStackNum(src[i]);
		}
		return total;
	}

	/// <summary>
	/// List form of the array overload: expands into a temporary array and copies it in, clearing
	/// and reusing an existing list. A null src gives an empty list.
	/// </summary>
	private static void ExpandStackData(QuestRewardNewVO[] src, ref List<QuestRewardNewVO> result)
	{
		QuestRewardNewVO[] stacks = null;
		InventoryView.ExpandStackData(src, ref stacks);
		if (result != null)
		{
			result.Clear();
		}
		else
		{
			result = new List<QuestRewardNewVO>();
		}
		if (stacks != null)
		{
			for (int i = 0; i < stacks.Length; i++)
			{
				result.Add(stacks[i]);
			}
			stacks = null;
		}
	}

	/// <summary>
	/// Splits each entry's cross-realm count over its stacks, with local units filling the earliest
	/// stacks first. Count 25, capacity 10 and 8 global give 17 local; stacks of 10, 10 and 5 get
	/// 0, 3 and 5 global. When either source is null or their lengths differ, the output is left as
	/// it was.
	/// </summary>
	public static void ExpandGlobalNumbersForStack(QuestRewardNewVO[] src, int[] srcGlobalNumbersData, ref int[] globalNumbersForStacks)
	{
		if (src == null || srcGlobalNumbersData == null || src.Length != srcGlobalNumbersData.Length)
		{
			return;
		}
		int stacksNum = InventoryView.CalcStacksNum(src);
		// The array is reused only when it already has the right length.
		if (globalNumbersForStacks == null || stacksNum != globalNumbersForStacks.Length)
		{
			globalNumbersForStacks = null;
			globalNumbersForStacks = new int[stacksNum];
		}
		int stackIndex = 0;
		for (int i = 0; i < src.Length; i++)
		{
			QuestRewardNewVO data = src[i];
			// Null entries are skipped without advancing stackIndex, the same way ExpandStackData
			// skips them, so both outputs stay index-aligned.
			if (data == null)
			{
				continue;
			}
			int remaining = data.count;
			int capacity = InventoryView.CalcStackCapacity(data);
			int stackNum = (data.count + capacity - 1) / capacity;
			int globalNum = srcGlobalNumbersData[i];
			int localRemaining = data.count - globalNum;
			for (int j = 0; j < stackNum; j++)
			{
				if (remaining <= 0)
				{
					break;
				}
				int stackCount = Mathf.Min(capacity, remaining);
				int localInStack = Mathf.Min(localRemaining, stackCount);
				globalNumbersForStacks[stackIndex] = stackCount - localInStack;
				localRemaining -= capacity;
				if (localRemaining < 0)
				{
					localRemaining = 0;
				}
				remaining -= capacity;
				stackIndex++;
			}
		}
	}

	/// <summary>
	/// Splits each source entry into display stacks, each a new QuestRewardNewVO that shares the
	/// source's card or extra object. A card becomes one stack with its full count; an item becomes
	/// full stacks plus a final partial one, so 25 at capacity 10 gives 10, 10, 5. A null src
	/// leaves result untouched.
	/// </summary>
	public static void ExpandStackData(QuestRewardNewVO[] src, ref QuestRewardNewVO[] result)
	{
		if (src == null)
		{
			return;
		}
		int stacksNum = CalcStacksNum(src);
		// An existing array is reused only when its length already matches.
		if (result == null || stacksNum != result.Length)
		{
			result = null;
			result = new QuestRewardNewVO[stacksNum];
		}
		int index = 0;
		foreach (QuestRewardNewVO data in src)
		{
			if (data != null)
			{
				int remaining = data.count;
				if (data.card != null)
				{
					bool stackAll = true;
					if (stackAll)
					{
						result[index] = new QuestRewardNewVO();
						result[index].card = data.card;
						result[index].extra = null;
						result[index].count = data.count;
						index++;
					}
					else
					{
						for (int j = 0; j < remaining; j++)
						{
							result[index] = new QuestRewardNewVO();
							result[index].card = data.card;
							result[index].extra = null;
							result[index].count = 1;
							index++;
						}
					}
				}
				else if (data.extra != null)
				{
					int capacity = InventoryView.CalcStackCapacity(data);
					int stackNum = (data.count + capacity - 1) / capacity;
					for (int k = 0; k < stackNum && remaining > 0; k++)
					{
						result[index] = new QuestRewardNewVO();
						result[index].card = null;
						result[index].extra = data.extra;
						result[index].count = Mathf.Min(remaining, capacity);
						remaining -= capacity;
						index++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Pager factory callback: builds a page only when the slot is empty and returns whether it
	/// did. Each new page reports clicks to OnItemSelected and is recorded in Pages.
	/// </summary>
	private bool CreatePageView(ref GameObject pageViewObj)
	{
		if (pageViewObj == null)
		{
			InventoryBackpackPage page = UnityEngine.Object.Instantiate(PagePrefab) as InventoryBackpackPage;
			pageViewObj = page.gameObject;
			page.OnItemSelected = OnItemSelected;
			page.SetDecorationActive(false);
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
	/// Page n shows the slots from index n*16; the whole StackData array is passed along with that
	/// offset. When the offset lies past the data, null is passed instead: with 20 stacks, page 2
	/// starts at 32 and gets null.
	/// </summary>
	private void SetPageContent(int page, ref GameObject pageViewObj)
	{
		if (pageViewObj == null)
		{
			return;
		}
		InventoryBackpackPage pageView = pageViewObj.GetComponent<InventoryBackpackPage>();
		if (pageView == null)
		{
			return;
		}
		int startIndex = page * 16;
		if (StackData == null || startIndex > StackData.Count)
		{
			pageView.SetContent(null, page * 16, true);
		}
		else
		{
			pageView.SetContent(StackData.ToArray(), page * 16, true);
		}
	}

	/// <summary>
	/// Picker step handlers: move the value by step and mirror it in the label, which
	/// UpdateTriggerCD later parses.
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
	/// Keeps label, use button and +/- in step with the picker: the button needs a usable item, at
	/// least 1 unit and no cooldown, and minus or plus turns off at Min or Max.
	/// </summary>
	private void OnValueChanged(float current)
	{
		ItemNumberLabel.text = current.ToString();
		UseItemTrigger.isEnabled = (bCanUseHere && current >= 1f && TriggerCDTimer <= 0f);
		NumberAdjustment.SetMinusEnable(current > NumberAdjustment.Min);
		NumberAdjustment.SetPlusEnable(current < NumberAdjustment.Max);
	}

	/// <summary>
	/// Subtypes 1 and 2 are passed to ABP.TryToUseBPItem and ABP.TryToUseAPItem with
	/// DoUseAPBPCallback as the callback; any other item is used straight away with the picker's
	/// value.
	/// </summary>
	public void UseItem(GameObject obj)
	{
		int count = (int)NumberAdjustment.CurrentValue;
		if (count >= 1)
		{
			if (CurrentSelectedData.extra.subtype == 1)
			{
				ABP.TryToUseBPItem(false, true, DoUseAPBPCallback, true);
			}
			else if (CurrentSelectedData.extra.subtype == 2)
			{
				ABP.TryToUseAPItem(false, true, DoUseAPBPCallback, true);
			}
			else
			{
				DoUseItem(count);
			}
		}
	}

	/// <summary>
	/// Reads the picker again when the answer arrives, so the amount used is the value at that
	/// moment.
	/// </summary>
	private void DoUseAPBPCallback(bool yes)
	{
		if (yes)
		{
			int count = (int)NumberAdjustment.CurrentValue;
			if (count >= 1)
			{
				DoUseItem(count);
			}
		}
	}

	/// <summary>
	/// The button is disabled and a one-second cooldown started before the request goes out, so it
	/// stays off until UpdateTriggerCD ends the cooldown. The local model is only changed later, in
	/// UseItemCompleted.
	/// </summary>
	private void DoUseItem(int num)
	{
		UseItemTrigger.isEnabled = false;
		TriggerCDTimer = 1f;
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		itemProxy.UseInventoryItem(CurrentSelectedData.extra.subtype, num);
		if (CurrentSelectedData != null && CurrentSelectedData.extra != null)
		{
			PlayInventorySFX(0, CurrentSelectedData.extra.subtype);
		}
	}

	/// <summary>
	/// Runs when the rewards dialog is closed: rebuilds the view as a single page without data,
	/// leaving the status bar as it is, destroys the dialog and requests the inventory again. The
	/// field keeps the destroyed object, but Unity's null comparison treats it as null, so
	/// UseItemCompleted builds a new dialog next time.
	/// </summary>
	private void OnRecievedNewItemsAfterUsingClosed()
	{
		SetContent(null);
		Reset(false);
		ChestAdditionalRewardsDialog.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(ChestAdditionalRewardsDialog.gameObject);
		MainContainer.ShowScreenMask(false);
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		itemProxy.GetPrivateInventory();
	}

	/// <summary>
	/// A failed reply changes nothing. If the use produced new items they are shown in a rewards
	/// dialog and the inventory is reloaded when it closes; otherwise the used amount is taken off
	/// the selected stack here.
	/// </summary>
	public void UseItemCompleted(ItemUsedResponseVO vo)
	{
		if (!vo.success)
		{
			return;
		}
		if (vo.added != null && vo.added.Count > 0)
		{
			if (ChestAdditionalRewardsDialog == null)
			{
				ChestAdditionalRewardsDialog = (UnityEngine.Object.Instantiate(ChestAdditionalRewardsDialogPrefab) as ChestRewardsDialog);
				Vector3 localPosition = ChestAdditionalRewardsDialog.transform.localPosition;
				ChestAdditionalRewardsDialog.transform.parent = base.transform.parent;
				ChestAdditionalRewardsDialog.transform.localScale = Vector3.one;
				ChestAdditionalRewardsDialog.transform.localPosition = new Vector3(0f, 0f, localPosition.z);
			}
			if (ChestAdditionalRewardsDialog != null)
			{
				ChestAdditionalRewardsDialog.SetContent(CurrentSelectedData.extra.subtype, vo.added.ToArray());
				ChestAdditionalRewardsDialog.onOKClick = OnRecievedNewItemsAfterUsingClosed;
				MainContainer.ShowScreenMask(true);
			}
		}
		else
		{
			// The amount removed is the picker's current value, so it must still match what
			// DoUseItem sent.
			int used = (int)NumberAdjustment.CurrentValue;
			CurrentSelectedData.Add(-used);
			// Local units are used first, so the global share is capped at the new count: a stack
			// of 10 with 8 global, using 5, leaves 5 and the share drops to 5; with 3 global it
			// stays 3.
			if (NumbersOfGlobal != null && CurrentSelectedData.count <= NumbersOfGlobal[CurrentSelectedDataIndex])
			{
				NumbersOfGlobal[CurrentSelectedDataIndex] = CurrentSelectedData.count;
			}
			// The emptied stack is nulled but keeps its index, so later StackData and
			// NumbersOfGlobal indices stay valid.
			if (CurrentSelectedData.count <= 0)
			{
				CurrentSelectedData.SetCount(0);
				StackData[CurrentSelectedDataIndex] = null;
			}
			if (CurrentSelectedItem != null)
			{
				CurrentSelectedItem.Refresh();
			}
			// A used-up stack hands selection to the page's next valid item; otherwise the same
			// item is reselected, which refreshes the description and resets the picker to 1.
			if (CurrentSelectedData.count <= 0)
			{
				CurrentSelectedData = null;
				bool selected = CurrentPage.SelectNextValidItem(CurrentSelectedItem, true);
				if (!selected)
				{
					OnItemSelected(null, -1);
				}
			}
			else
			{
				OnItemSelected(CurrentSelectedItem, CurrentSelectedDataIndex);
			}
			UpdateStatusBar();
		}
	}

	/// <summary>
	/// Reconciles StackData with an item list: the first stack with the same item id takes the new
	/// count, or is nulled when it is 0, and ids with no stack are appended through AddNewItem with
	/// type 1. count is read before the loop, so stacks appended here are not searched by later
	/// entries.
	/// </summary>
	private void ValidateNewItemData(List<UserItem> vo)
	{
		int count = StackData.Count;
		foreach (UserItem item in vo)
		{
			int itemId = item.itemId;
			int itemCount = item.itemCount;
			int i;
			for (i = 0; i < count; i++)
			{
				if (StackData[i] != null && StackData[i].extra != null && StackData[i].extra.subtype == itemId)
				{
					if (itemCount == 0)
					{
						StackData[i] = null;
					}
					else if (itemCount != StackData[i].count)
					{
						StackData[i].count = itemCount;
						StackData[i].extra.count = itemCount;
					}
					break;
				}
			}
			if (i == count)
			{
				AddNewItem(1, itemId, itemCount);
			}
		}
	}

	/// <summary>
	/// Appends one entry with the full count, without splitting it by capacity and without
	/// extending NumbersOfGlobal. A view is added only when the current page index is at or past
	/// the last page.
	/// </summary>
	private void AddNewItem(int type, int id, int count)
	{
		QuestRewardNewVO newData = new QuestRewardNewVO();
		newData.extra = new RewardItemVO();
		newData.extra.type = type;
		newData.extra.subtype = id;
		newData.extra.count = count;
		newData.count = count;
		newData.extra.fixData();
		StackData.Add(newData);
		UnityEngine.Debug.LogWarning("===== ADD NEW ITEM " + id + " x " + count);
		int maxPageNum = DraggablePages.MaxPageNum();
		if (CurrentPageIndex >= maxPageNum - 1)
		{
			AddNewItemView(newData);
		}
	}

	private void AddNewItemView(QuestRewardNewVO vo)
	{
		CurrentPage.AddItem(vo, true);
	}

	/// <summary>
	/// Pager callback on page change: records the page and, when the selected stack lies on it,
	/// selects it there again.
	/// </summary>
	private void PageSwitched(int pageIdx, GameObject pageView)
	{
		CurrentPageIndex = pageIdx;
		CurrentPage = pageView.GetComponent<InventoryBackpackPage>();
        PagePrefab.onlySelect = true;
		if (CurrentSelectedData != null)
		{
			bool inPage = InventoryView.IsItemInPage(pageIdx, CurrentSelectedDataIndex);
			if (inPage)
			{
				CurrentPage.SelectItem(CurrentSelectedData);
			}
		}
	}

	/// <summary>
	/// Page p covers indices 16p to 16p+15: index 20 is on page 1, not page 0.
	/// </summary>
	public static bool IsItemInPage(int pageIdx, int itemDataIdx)
	{
		int start = pageIdx * 16;
		if (itemDataIdx >= start && itemDataIdx < start + 16)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called by pages, and by this view with null and -1 to clear. Moves the highlight, shares the
	/// selected view with every page, then fills preview and an NGUI colour-tagged description
	/// whose cross-realm and local lines appear only when above zero. Subscription boxes and cards
	/// are never usable here; other items follow the config's inventoryUse flag. onlySelect stops
	/// the subscription reward screen from opening.
	/// </summary>
	private void OnItemSelected(CommonReward item, int index, bool onlySelect = false)
	{
		if (CurrentSelectedItem != null)
		{
			CurrentSelectedItem.Highlight(false);
		}
		CurrentSelectedItem = item;
		CurrentSelectedDataIndex = index;
		foreach (InventoryBackpackPage page in Pages)
		{
			page.SelectedItem = CurrentSelectedItem;
		}
		if (item != null)
		{
			item.Highlight(true);
		}
		if (index >= 0)
		{
			CurrentSelectedData = StackData[index];
			// Without global data every unit counts as local, so localNum is the whole count.
			int globalNum = (NumbersOfGlobal != null) ? NumbersOfGlobal[index] : 0;
			int localNum = CurrentSelectedData.count - globalNum;
			ItemPreviewObj.SetContentCustomly(CurrentSelectedData, true, false, true);
			if (CurrentSelectedData.extra != null)
			{
				string description = "[FFF1A4]" + CurrentSelectedData.extra.fix_name + ((globalNum > 0) ? ("\n[E08000]" + DataStr.getString("common.tag.crossRealmItem", new object[]
				{
					globalNum
				})) : string.Empty) + ((localNum > 0) ? ("\n[E08000]" + DataStr.getString("common.tag.localItem", new object[]
				{
					localNum
				})) : string.Empty) + "\n[FFFFFF]" + CurrentSelectedData.extra.fix_desc;
				Utils.SetLabel(DescriptionLabel, description);
				if (item.Data.extra.specialType == SpecialItemType.SubscriptionBox)
				{
					bCanUseHere = false;
					if (!onlySelect)
					{
						ApplicationFacade.Instance.SendNotification("show_module_subscription_reward", CurrentSelectedData.extra.gId.ToString());
					}
				}
				else
				{
					ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
					ItemVO itemConfig = itemProxy.GetItemConfig(CurrentSelectedData.extra.subtype);
					if (itemConfig != null)
					{
						bCanUseHere = (itemConfig.inventoryUse != 0);
					}
					else
					{
						bCanUseHere = false;
						UnityEngine.Debug.LogError("Can't find the item config: " + CurrentSelectedData.extra.subtype + " Please check the ItemService.getItemConfig!");
					}
				}
			}
			else if (CurrentSelectedData.card != null)
			{
				string skillName = DataStr.getString("skill.name." + CurrentSelectedData.card.skillId);
				string skillDesc = DataStr.getString("skill.desc." + CurrentSelectedData.card.skillId);
				string skillDescription = "[FFF1A4]" + skillName + ((globalNum > 0) ? ("\n[E08000]" + DataStr.getString("common.tag.crossRealmItem", new object[]
				{
					globalNum
				})) : string.Empty) + ((localNum > 0) ? ("\n[E08000]" + DataStr.getString("common.tag.localItem", new object[]
				{
					localNum
				})) : string.Empty) + "\n[FFFFFF]" + skillDesc;
				Utils.SetLabel(DescriptionLabel, skillDescription);
				bCanUseHere = false;
			}
		}
		else
		{
			CurrentSelectedData = null;
			ItemPreviewObj.SetContentCustomly(null, false, false, true);
			DescriptionLabel.text = string.Empty;
			bCanUseHere = false;
		}
		// The picker is reset on every selection, including an empty one.
		ResetNumberAjustment(CurrentSelectedData);
		if (CurrentSelectedData != null && CurrentSelectedData.extra != null)
		{
			PlayInventorySFX(1, CurrentSelectedData.extra.subtype);
		}
	}

	/// <summary>
	/// Limits the picker to one stack, from 1 to min(capacity, count), starting at 1: 5 units with
	/// capacity 10 allow 1 to 5. With nothing selected or an empty stack, Min, Max and the value
	/// are all 0.
	/// </summary>
	private void ResetNumberAjustment(QuestRewardNewVO crtSelectedData)
	{
		NumberAdjustment.Min = 0f;
		int capacity = 0;
		int count = 0;
		if (crtSelectedData != null && crtSelectedData.count > 0)
		{
			NumberAdjustment.Min = 1f;
			capacity = CalcStackCapacity(crtSelectedData);
			count = crtSelectedData.count;
		}
		NumberAdjustment.Max = Mathf.Min(capacity, count);
		NumberAdjustment.SetCurrent(NumberAdjustment.Min);
	}

	/// <summary>
	/// Only the inventory-stack counter responds, with the inventory-space message; other ids are
	/// ignored.
	/// </summary>
	private void OnTopBarComponentClicked(EStatusComponentID id)
	{
		switch (id)
		{
		case EStatusComponentID.ESC_InventoryStackNum:
		{
			ConfirmationVO notificationVO = new ConfirmationVO(DataStr.getString("chrome.inventorySpace.confirmationNew"), string.Empty, 1, null, false);
			ApplicationFacade.Instance.SendNotification("showConfirmation", notificationVO);
			break;
		}
		}
	}

	/// <summary>
	/// Operation 0 picks a use sound and 1 a select sound by item subtype: 8 gold pack, 1 and 2
	/// potion, above 1000 chest, anything else generic. For use, (0, 1500) falls to the default
	/// case and is then replaced by the chest sound. Any other operation plays an empty name.
	/// </summary>
	public static void PlayInventorySFX(int operation, int item)
	{
		string sfx = string.Empty;
		if (operation == 0)
		{
			switch (item)
			{
			case 8:
				sfx = "UI/Inventory/GoldPack/Use";
				break;
			case 1:
			case 2:
				sfx = "UI/Inventory/Potion/Use";
				break;
			default:
				sfx = "UI/Inventory/Other/Use";
				break;
			}
			if (item > 1000)
			{
				sfx = "UI/Inventory/Chest/Use";
			}
		}
		else if (operation == 1)
		{
			if (item > 1000)
			{
				sfx = "UI/Inventory/Chest/Select";
			}
			else
			{
				switch (item)
				{
				case 8:
					sfx = "UI/Inventory/GoldPack/Select";
					break;
				case 1:
				case 2:
					sfx = "UI/Inventory/Potion/Select";
					break;
				default:
					sfx = "UI/Inventory/Other/Select";
					break;
				}
			}
		}
		SoundHelper.PlaySFX(sfx);
	}
}
