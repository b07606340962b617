/*
 * Shows one fixed-size page of inventory slots and tracks which slot is selected. SetContent
 * rebuilds the page from a window of the data array starting at an offset, and fills slots past
 * the end of the data with empty placeholders. Clicks, keyboard-style "next item" moves and
 * lookups by card or data all end in OnItemClicked. OnItemClicked updates CurrentSelection and
 * reports the slot's global index, which is the slot's position plus DataOffset. DataOffset must
 * match the last SetContent call for index mapping to work.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryBackpackPage : MonoBehaviour
{
    public delegate void ItemSelectedDelegate(CommonReward item, int itmeIndex, bool onlySelect = false);

    public const int MAX_STACK_NUM_IN_PAGE = 16;

	public UITable ItemsRoot;
    public CommonReward ItemPrefab;
	public GameObject Decoration;

	/// <summary>
	/// Last clicked non-empty slot. SetContent clears it, and the SelectedItem setter can replace
	/// it without resetting openCardProfile on the old one.
	/// </summary>
	private CommonReward CurrentSelection;

	public ItemSelectedDelegate OnItemSelected;
    
    private int DataOffset;

    /// <summary>
    /// One-shot flag passed to OnItemSelected. SelectNextValidItem sets it, and OnItemClicked
    /// clears it after every click.
    /// </summary>
    public bool onlySelect = false;

	void Start()
	{

	}

	void Update()
	{
	}

	public void SetDecorationActive(bool bActive)
	{
		if (Decoration != null)
		{
		    Decoration.SetActive(bActive);
		}
	}

    /// <summary>
    /// Always builds exactly MAX_STACK_NUM_IN_PAGE slots. For example, with 20 items and offset 16,
    /// slots 0–3 show items 16–19 and slots 4–15 are empty.
    /// </summary>
    public void SetContent(QuestRewardNewVO[] itemsVO, int offset, bool reposition = false)
    {
        CurrentSelection = null;

        ClearItems();

        DataOffset = offset;
        for (int i = 0; i < MAX_STACK_NUM_IN_PAGE; i++)
        {
            if (itemsVO != null && i + offset < itemsVO.Length)
            {
                QuestRewardNewVO item = itemsVO[i + offset];
                AddItem(item);
            }
            else
            {
                AddItem(null);
            }
        }

        if (reposition)
        {
            ItemsRoot.repositionNow = true;
        }
    }

    private void ClearItems()
    {
        // Each child is detached first because Destroy only takes effect at the end of the frame.
        // Without this, the old slots would still sit under ItemsRoot while the new ones are
        // added.
        List<Transform> children = ItemsRoot.children;
        foreach (Transform transform in children)
        {
            transform.parent = null;
            Destroy(transform.gameObject);
        }
    }

    public void AddItem(QuestRewardNewVO itemVO, bool reposition = false)
    {
        CommonReward item = Instantiate(ItemPrefab) as CommonReward;
        item.gameObject.transform.parent = ItemsRoot.transform;
        item.gameObject.transform.localScale = Vector3.one;
        item.gameObject.transform.localPosition = new Vector3(0, 0, -1f);

        // A null itemVO makes an empty slot. Empty slots are ignored by clicks and skipped by
        // SelectNextValidItem.
        item.SetContentCustomly(itemVO, (itemVO != null), false, true);
        
        if (itemVO != null)
        {
            // A subscription box with param1 equal to 1 shows the red alert. Empty slots leave the
            // notifier untouched.
            if (itemVO.extra != null && itemVO.extra.specialType == SpecialItemType.SubscriptionBox && itemVO.extra.param1 == 1)
            {
                item.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(true);
            }
            else
            {
                item.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(false);
            }
        }

        item.gameObject.GetComponent<UIEventListener>().onClick = OnItemClicked;

        if (reposition)
        {
            ItemsRoot.repositionNow = true;
        }
    }

	public void OnItemClicked(GameObject obj)
	{
		CommonReward item = obj.GetComponent<CommonReward>();
        // Clicks on empty placeholder slots do nothing and do not change the selection.
        if (item == null || item.IsEmpty()) return;

        //同一个道具点击两次
        if (item == CurrentSelection)
        {
            item.openCardProfile = true;
            item.OnClick();
        }
        else
        {
            if (CurrentSelection != null)
            {
                CurrentSelection.openCardProfile = false;
            }

            CurrentSelection = item;
        }

        if (OnItemSelected != null)
        {
            // Converts the local slot position to a data index. For example, slot 3 with
            // DataOffset 16 gives 19. A slot that is not found gives DataOffset - 1.
            int itmeIndex = FindItemInChildren(obj) + DataOffset;
            OnItemSelected(item, itmeIndex, onlySelect);
        }

        onlySelect = false;
	}

	public CommonReward getCommonRewardAt(int index)
	{
		// Inverse of the index mapping above. Indices outside the current page return null.
		int localIndex = index - DataOffset;
		if (localIndex >= 0 && localIndex < ItemsRoot.transform.childCount)
		{
			return ItemsRoot.transform.GetChild(localIndex).GetComponent<CommonReward>();	
		}
		return null;
	}

	int FindItemInChildren(GameObject item)
	{
		if (item == null) return -1;

		List<Transform> children = ItemsRoot.children;
		int childCount = children.Count;
		for (int i = 0; i < childCount; i++)
		{
			if (item == children[i].gameObject)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Starting from crtSelectedItem, finds a non-empty neighbour and clicks it with onlySelect
	/// set. With bLaterFirst, the scan runs from the end, so for [A, B(current), C, D] szResult
	/// ends at C, the nearest later item. If there is no later item, the scan continues past B to
	/// the nearest earlier one. With bLaterFirst false, the same logic prefers the nearest earlier
	/// item. A null current item picks the last or first non-empty slot.
	/// </summary>
	public bool SelectNextValidItem(CommonReward crtSelectedItem, bool bLaterFirst = true)
	{
		List<Transform> children = ItemsRoot.children;
 		CommonReward szCommonReward;
		CommonReward szResult = null;
		bool bFlag = false;
		
		int iStart = 0;
		int iEnd = 0;
		int iTag = 0;

		if (bLaterFirst)
		{
			iStart = children.Count - 1;	iEnd = -1; iTag = -1;	
		}
		else
		{
			iStart = 0; iEnd = children.Count; iTag = 1;
		}
		
		for (int i = iStart; i != iEnd; i += iTag)
		{
			Transform szTransform = children[i];
			szCommonReward = szTransform.GetComponent<CommonReward>();
			if (crtSelectedItem == szCommonReward || crtSelectedItem == null)
			{
				if (null != szResult)
				{
					break;
				}
				bFlag = true;
			}
			if (szCommonReward != null && !szCommonReward.IsEmpty() && szCommonReward != crtSelectedItem)
			{
				szResult = szCommonReward;
				if (bFlag)
				{
					break;
				}
			}
		}

		if (szResult != null)
		{
			onlySelect = true;
			OnItemClicked(szResult.gameObject);
			return true;
		}
		return false;
	}

	public CommonReward SelectItem(int cardid, ref int cardindex)
	{
		// cardindex is a position in this component array, not a global data index. It is left
		// unchanged when no card matches.
		CommonReward[] comReward =  ItemsRoot.transform.GetComponentsInChildren<CommonReward>();
		for (int i = 0; i < comReward.Length; i++)
		{
			if (comReward[i] != null && comReward[i].Data != null && comReward[i].Data.card != null 
                && comReward[i].Data.card.id == cardid)
			{
				cardindex = i;


				return comReward[i];
			}
		}

		return null;
	}

    public void SelectItem(QuestRewardNewVO data)
    {
        List<Transform> children = ItemsRoot.children;

        CommonReward item;
        foreach (Transform transform in children)
        {
            item = transform.GetComponent<CommonReward>();
            // Data is compared by reference, so an equal but separate VO will not match.
            if (item != null && item.Data == data)
            {
                // Reselecting the current item would count as a second click and open its profile,
                // so it returns early instead.
                if (CurrentSelection == item)
                {
                    return;
                }
                OnItemClicked(item.gameObject);
            }
        }
    }

	public CommonReward SelectedItem
	{
		get { return CurrentSelection; }
		set { CurrentSelection = value; }
	}
}
