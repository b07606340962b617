/*
 * Runs the card-selling screen. The player drags cards from a paged list into storage slots. Drops
 * are judged by fling speed or by overlap with detectionAreaCollider. Each accepted drop fills an
 * empty slot, is recorded in selledCardItems and enables the sell button. Storage changes
 * recompute the gold total and notify actionHandler. Selling asks for confirmation first if any
 * stored card has mockingjayCard above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class SellCardView : MonoBehaviour
{
	public ValnoVia.Core.IActionHandler actionHandler;
	public UICardPage cardPagePrefab;
	private UICardPage cardPage;
	public MergeConfirmDialog confirmDialog;
	public GameObject go_deckStatusRoot;
	public DeckStatus deckStatusPrefab;
	private DeckStatus deckStatus;
	public StorageTable storage;
	
	public UILabel lb_cost;
	public UILabel l_gold;
	public UIImageButton button_sell;
	public GameObject go_highlight_frame;
	
	/// <summary>
	/// Mirrors the cards put into storage. DeleteSelledCards removes these from the page, and
	/// ResetData clears the list.
	/// </summary>
	private List<UICardPageItemVO> selledCardItems;
	
	public TopStatusBar topStatusBarPrefab;
	private TopStatusBar topStatusBar;
	public BoxCollider detectionAreaCollider;
	
	
	// Use this for initialization
	void Awake()
	{
		// The child views are created in Awake, which runs before OnEnable and Start, so
		// topStatusBar exists when the escape response is registered.
		cardPage = Instantiate(cardPagePrefab) as UICardPage;
		cardPage.transform.parent = transform;
		cardPage.transform.localScale = new Vector3(1,1,1);
		cardPage.GetComponent<ScreenAdapter>().enabled = true;
		
		deckStatus = Instantiate(deckStatusPrefab) as DeckStatus;
		deckStatus.transform.parent = go_deckStatusRoot.transform;
		deckStatus.transform.localScale = Vector3.one;
		deckStatus.transform.localPosition = Vector3.zero;
		
		selledCardItems = new List<UICardPageItemVO>();
		
		topStatusBar = Instantiate(topStatusBarPrefab) as TopStatusBar;
		topStatusBar.transform.parent = transform;
		topStatusBar.transform.localScale = Vector3.one;
		topStatusBar.transform.localPosition = Vector3.zero;
		topStatusBar.HideAll();
	}
	
	void Start ()
	{
		cardPage.SetHandeler(
			new UICardPage.DropHandler(OnCardListItemDragOut), 
			new UICardPage.ClickHandler(OnCardListItemClick), 
			new UICardPage.DragStartHandler(OnCardListItemDragStart), 
			null, 
			null);
	
		storage.DragOutHandler += OnStorageItemDragout;
		storage.StorageUpdateHandler += OnStorageUpdate;
		// Slots use the same drag-out test that OnStorageItemDragout applies.
		storage.DragOutDetectHandler = WillCardDragOut;
	}
	/// <summary>
	/// Ensures the escape response is registered once per enable cycle, and unregistered only if it
	/// was registered.
	/// </summary>
	private bool bBackForAndroid = false;
	void OnEnable()
	{
		if (!bBackForAndroid && topStatusBar != null)
		{
			EscapeResponseManager.RegisterResponse(topStatusBar.GoHomeTrigger.gameObject,
				"OnClick", 0, 0);
			bBackForAndroid = true;
		}
	}
	
	void OnDisable()
	{
		if (bBackForAndroid)
		{
			EscapeResponseManager.UnRegisterResponse(topStatusBar.GoHomeTrigger.gameObject);
			bBackForAndroid = false;
		}
	}
	
	public void ResetData()
	{
		storage.ClearSlots();
		selledCardItems.Clear();
		// The button is reset only if it is enabled, so calling ResetData twice does no harm.
		if(button_sell.collider.enabled)
		{
			button_sell.target.spriteName=button_sell.disabledSprite;
			button_sell.collider.enabled=false;
			lb_cost.text="-";
		}
		
	}
	
	public void setData(PlayerInfo info)
	{
		
		topStatusBar.SetStatusValue(EStatusComponentID.ESC_Gold);
		topStatusBar.SetStatusValue(EStatusComponentID.ESC_CardNum);	
	}
	
	public void setCardList(List<DeckItemVO> cardList)
	{
		List<UICardPageItemVO> cardItemList = new List<UICardPageItemVO>();
		
		foreach (DeckItemVO deckItemVO in cardList)
		{
			UICardPageItemVO itemVO = new UICardPageItemVO();
			itemVO.data = deckItemVO;
			
			cardItemList.Add(itemVO);
		}		
		
		// The page is sorted ascending, shows mark buttons, and opens on page 1.
		cardPage.descSort = false;
        cardPage.isShowMarkButton = true;
        cardPage.SetPageContents(cardItemList, 1);
	}
	public void OnStorageItemDragout(object sender, SimpleEventArgs args)
	{
		// args.data must be a List<object> holding a StorageItem at index 0 and a DeckItemVO at
		// index 1.
		List<object> data = args.data as List<object>;
		StorageItem item = data[0] as StorageItem;
		DeckItemVO cardItemData = data[1] as DeckItemVO;
		
		// Cards dropped back inside the area stay in storage.
		if (!WillCardDragOut(item))
			return;
		
		if (cardItemData != null)
		{
			cardPage.CancelItemMarked(cardItemData, false);
			RemoveItemFromSelledList(cardItemData);
		}
	}
	
	/// <summary>
	/// Removes the first entry whose gid matches. Returning right after Remove stops the foreach
	/// before it reads the changed list.
	/// </summary>
	void RemoveItemFromSelledList(DeckItemVO data)
	{
		foreach (UICardPageItemVO vo in selledCardItems)
		{
			if (vo.data.gid == data.gid)
			{
				selledCardItems.Remove(vo);
				return;
			}
		}
	}
	
	
	public PageEventHandlerResult OnCardListItemDragStart(UICardPageItem item)
	{
		HDebug.Log("OnCardListItemDragStart......\n");
        if (storage.GetEmptySlot() != null)
        {
            go_highlight_frame.gameObject.SetActive(true);
        }
        return new PageEventHandlerResult();
	}
	
	/// <summary>
	/// A fast fling counts only if its x momentum is below -1000. For example, -1200 is accepted
	/// and -800 is rejected. Without a fling, the card must overlap the detection area.
	/// </summary>
	protected bool WillCardDragIn(UIClicker clicker)
	{
		bool isMomentum = clicker.IsFastDraggingMomentum();
		if (isMomentum)
		{
			if (clicker.GetDraggingMomentum().x >= -1000)
				return false;
			else 
				return true;
		}
		return clicker.IsIntersects(detectionAreaCollider.bounds);
	}
	
	/// <summary>
	/// This mirrors WillCardDragIn: a fling must exceed +1000 on x, so exactly 1000 stays in.
	/// Without a fling, the card leaves when it no longer overlaps.
	/// </summary>
	protected bool WillCardDragOut(UIClicker slot)
	{
		bool isMomentum = slot.IsFastDraggingMomentum();
		
		if (isMomentum)
		{
			if (slot.GetDraggingMomentum().x > 1000)
				return true;
			else
				return false; 
		}
		
		return !slot.IsIntersects(detectionAreaCollider.bounds);
	}
	
	public PageEventHandlerResult OnCardListItemClick(UICardPageItem item)
	{
		return new PageEventHandlerResult
		{
			errorId = PageEventHandlerResultId.SHOWINFO
		};
	}
	
	public PageEventHandlerResult OnCardListItemDragOut(UICardPageItem item)
	{
		// The highlight frame is hidden on every drop, whether or not the drop is accepted.
		go_highlight_frame.gameObject.SetActive(false);
		PageEventHandlerResult result;
		result = new PageEventHandlerResult();
		result.errorId = PageEventHandlerResultId.NOTHING;
		if (!WillCardDragIn(item))
			return result;
		
		// Locked is checked before party membership, so a card that is both reports CARD_LOCKED.
		if (item.GetInnerData().IsLocked)
		{
			result.errorId = PageEventHandlerResultId.ERROR;
			result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_LOCKED);
		}
		else if (item.GetInnerData().IsParted)
		{
			result.errorId = PageEventHandlerResultId.ERROR;
			result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_IN_PARTY);
		}
		else
		{
			StorageItem sItem = storage.GetEmptySlot();
			if (sItem != null)
			{
				sItem.DragIn(item.GetInnerData());
				// MARK with true tells the page to mark the item. The sell button is turned on
				// with the first accepted card.
				result.errorId = PageEventHandlerResultId.MARK;
				result.arguments = new SimpleEventArgs(true);
				
				if(!button_sell.collider.enabled)
				{
					button_sell.target.spriteName=button_sell.normalSprite;
					button_sell.collider.enabled=true;
				}
				
				
				selledCardItems.Add(item.GetData());
			}
			else
			{
				result.errorId = PageEventHandlerResultId.ERROR;
				result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_FULL);
			}
		}		
		return result;
	}
	
	public void DeleteSelledCards()
	{
		cardPage.DeleteItemsList(selledCardItems);
	}	
	
	public void OnStorageUpdate(object sender, SimpleEventArgs args)
	{
		int newGold=0;
		// Example: stored cards worth 100 and 250 gold show "+350". An empty storage shows "+0".
		foreach (DeckItemVO itemVO in storage.GetDeckItems())
		{
			newGold+=itemVO.gold;
		}
		lb_cost.text="+"+newGold.ToString();
		
		deckStatus.UpdateCardNum();
		actionHandler.handleAction("action_update_sell_storage", null, this);
	}
	
	//Listener
	private void SellCards(GameObject go = null)
	{
		confirmDialog.gameObject.SetActive(false);
		ApplicationFacade.Instance.SendNotification("module_evolve_ac_sell");		
	}
	
	private void HandleSell()
	{
		foreach (DeckItemVO item in storage.GetDeckItems())
		{
			if (item.mockingjayCard > 0)
			{
				// One card with mockingjayCard above zero is enough to show the dialog, which
				// calls SellCards on confirm. Otherwise the sale goes ahead at once.
				confirmDialog.ShowConfirmDialog(SellCards, "dfte.sell.foil");
				return;
			}
		}
		SellCards();
	}
}
