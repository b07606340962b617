/*
 * Drives the deck editing panel. Awake spawns the top info bar, the combo dialog and, if none is
 * assigned, the card warehouse page, and it wires the tab check boxes to a switch-tab
 * notification. Cards move between the warehouse page and the squad's storage slots by drag. The
 * drop and drag-out callbacks use drag momentum, or overlap with detectionAreaCollider, to decide
 * whether a card crosses over, then update the slot or the page and send "fte_finish_draging". The
 * TweenPosition plays forward to enter and backward to leave, and OnAniEnd reads bClosing to tell
 * which one ended. Outside effects go through ApplicationFacade notifications and the DeckProxy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class NewDeckEditPanelView : MonoBehaviour {

	private TweenPosition aniPos;  /// 出场动画

    public DeckTopInfo topInfoPrefab;
    private DeckTopInfo topInfo;   /// 顶部区域

	public SkillDialog squadComboDlgPrefab;
    private SkillDialog squadComboDlg;  /// 点击combo弹出的对话框

    public SquadEditor editor;  /// 卡组编辑器

	public StorageDeck storage;  /// 卡组栏

    private bool bClosing; /// 正在退出UI

    public GameObject go_shine; // 塞回去時顯示的特效

	public UICardPage cardPage;   /// 卡牌仓库

    public DeckCheckBox[] tabGameObject;
    public GameObject cardPagePrefab;

    /// <summary>
    /// Drop zone for warehouse cards. A slow drag counts as inside when the dragged item intersects
    /// its bounds; see WillCardDragIn and WillCardDragOut.
    /// </summary>
    public BoxCollider detectionAreaCollider;

    /// <summary>
    /// Real-time stamp set by SetSortEnable(false). Update turns sorting back on one second later
    /// and then sets this to -1, so a value of 0 or below means no re-enable is pending.
    /// </summary>
    private float DisableStartTime = 0f;

    /// <summary>
    /// If set before the panel is enabled, OnEnable clears it and redirects to the deck manager
    /// module instead of resetting the combo dialog.
    /// </summary>
    public bool bToVault;

    /// 退出事件
    public event EventHandler<SimpleEventArgs> editEndHandler;

	#region Mediator methods

	/// <summary>
	/// The child widgets are created here, before Start, so that Start can already call
	/// topInfo.SetContent. The top bar sits at z -1 under this transform.
	/// </summary>
	void Awake()
	{
        aniPos = GetComponent<TweenPosition>();  

        topInfo = GameObject.Instantiate(topInfoPrefab) as DeckTopInfo;
        topInfo.transform.parent = transform;
        topInfo.transform.localPosition = new Vector3(0, 0, -1.0f);
        topInfo.transform.localScale = new Vector3(1, 1, 1);

		squadComboDlg = GameObject.Instantiate(squadComboDlgPrefab) as SkillDialog;
		squadComboDlg.transform.parent = transform;


        // A card page assigned in the inspector is kept. Otherwise one is spawned with its
        // ScreenAdapter turned off; OnAniEnd readjusts and re-enables the adapter after the enter
        // animation.
        if (cardPage == null)
        {
            cardPage = (GameObject.Instantiate(cardPagePrefab) as GameObject).GetComponent<UICardPage>();
            cardPage.gameObject.transform.parent = this.transform;
            cardPage.transform.localScale = Vector3.one;

            if (cardPage.GetComponent<ScreenAdapter>() != null)
            {
                cardPage.GetComponent<ScreenAdapter>().enabled = false;
            }
        }

        // Each tab box forwards its click to DealSwitchEvent, which turns the tab index into a
        // notification.
        foreach (DeckCheckBox checkBox in tabGameObject)
        {
            checkBox.ClickHandler += DealSwitchEvent;
        }

	}

	/// <summary>
	/// Binds the storage drag hooks. It also gives the editor's storage a dragging callback that
	/// always allows the drag.
	/// </summary>
	void Start()
	{
		BindEvents();
		topInfo.SetContent();
		editor.storage.DraggingHandler = OnCurrentTeamMemberDragging;
	}

    void Update()
    {
        // Every frame mirrors FTEMediator.bIsInFTEScreen. While in that screen, card browsing is
        // blocked, vertical page drag is off and the cursor Z is -370; otherwise all three are
        // restored.
        CardBrowser.bCouldNotBeShown = FTEMediator.bIsInFTEScreen;

        cardPage.canDragY = !FTEMediator.bIsInFTEScreen;

        KbUICursor.SCursorZ = FTEMediator.bIsInFTEScreen?-370:0;

        // Re-enables sorting one second of real time after SetSortEnable(false). For example, if
        // sorting is disabled at 10.2 s, the first frame at or after 11.2 s turns it back on. The
        // stamp then becomes -1, so this runs only once per disable.
        if (DisableStartTime > 0 && Time.realtimeSinceStartup - DisableStartTime >= 1.0f)
        {
            SetSortEnable(true);
            DisableStartTime = -1.0f;
        }
    }

    void OnEnable()
    {
        if (bToVault)
        {
            bToVault = false;

            // Pops the module stack while keeping the editor and deck manager modules, and without
            // showing the next entry. The side-bar click that follows then opens the deck manager.
            ModulePopVO popPageVo = new ModulePopVO();
            popPageVo.ignores = new HashSet<string>();
            popPageVo.ignores.Add("module_new_deck_editor");
            popPageVo.ignores.Add("module_deck_manager");
            popPageVo.showNext = false;
            ApplicationFacade.Instance.SendNotification("popModuleStackIgnore", popPageVo);

            // 跳到卡牌仓库
            ApplicationFacade.Instance.SendNotification("sideBarClick", "module_deck_manager");
        }
        else
        {
            // A normal entry starts with the combo dialog hidden.
            squadComboDlg.gameObject.SetActive(false);
        }
    }
    void OnDisable()
    {
    }

    public void GetOut()
    {
        // Restarts the tween from its beginning and plays it forward with the card page hidden.
        // Because bClosing is false, OnAniEnd will show and fill the page when the tween ends.
        aniPos.ResetToBegin();
        aniPos.Play(true);
        cardPage.gameObject.SetActive(false);

        bClosing = false;
    }

    private void BindEvents()
    {
        storage.DragOutDetectHandler += WillCardDragOut;
        storage.DragOutHandler += DelCardFromStorage;
    }

    public void SetSortEnable(bool bEnable)
    {
        // Turns the side-bar sort button on or off by notification. Disabling also stamps the
        // time, so Update turns it back on after one second.
        SideButtonActionVO vo = new SideButtonActionVO("sortCard", bEnable);
        ApplicationFacade.Instance.SendNotification("enable_side_bar", vo);

        if (!bEnable)
        {
            DisableStartTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 设置卡牌仓库
    /// </summary>
    public void SetCardPage(int curpage = 1)
    {


        // Wraps every card from DeckProxy.GetCardInList in a page item VO. It then registers this
        // view's drop, click and drag-start handlers and shows page curpage, which is 1 by
        // default.
        List<DeckItemVO> ts = GetProxy().GetCardInList();
        List<UICardPageItemVO> vos = new List<UICardPageItemVO>();

        foreach (DeckItemVO item in ts)
        {
            UICardPageItemVO vo = new UICardPageItemVO();
            vo.data = item;
            vos.Add(vo);
        }

        cardPage.SetHandeler(OnCardListItemDragDrop,ClickToShowCard,OnCardListItemDragStart);
        cardPage.SetPageContents(vos,curpage);
    }

    

    public int GetCurPageNum()
    {
        // Returns -1 when there is no card page; otherwise returns that page's current page.
        if (cardPage == null)
        {
            return -1;
        }
        return cardPage.GetCurPage();
    }

    public void SetCurPageNum(int currentPage){
        if (cardPage == null)
        {
            return;
        }
        cardPage.SetCurPage(currentPage);
    }

    /// tween animation end callback
    public void OnAniEnd()
    {
        // If bClosing was set by OnClickGoBack, the backward play has finished, so editEndHandler
        // is raised with null args. Otherwise the enter play has finished: the card page is shown,
        // filled from page 1 and screen-adapted.
        if(bClosing)
        {
            if(editEndHandler != null)
                editEndHandler(this,null);
        }else{
            cardPage.gameObject.SetActive(true);
            SetCardPage();

            if (cardPage.GetComponent<ScreenAdapter>() != null)
            {
                cardPage.GetComponent<ScreenAdapter>().ReAdjust();
                cardPage.GetComponent<ScreenAdapter>().enabled = true;
            }
        }
      
    }
	public void OnClickGoBack()
	{
        // Closing is marked before playing backward, so that OnAniEnd raises editEndHandler
        // instead of refilling the page.
        bClosing = true;
        aniPos.Play(false);
	}

    public void SwitchSquad(int index)
   {
        editor.SetContent(index);        
   }

   public void ShowCombo(ComboItemVO vo)
   {
       squadComboDlg.gameObject.SetActive(true);
       squadComboDlg.SetContent(vo);
   }

   public void SetEditor(int index)
   {
       // Refreshes the top bar, loads squad index into the editor and shows every tab box again.
       topInfo.SetContent();
       editor.SetContent(index);

        foreach (DeckCheckBox checkBox in tabGameObject)
        {
            checkBox.show();
        }
   }

   public void UpdateTop()
   {
       topInfo.SetContent();
       // If the top bar reports that the cost limit is exceeded, a "deckCostExceed" message goes
       // out through the fte_command_msg notification.
       if (topInfo.IsCostExceed())
       {
           ApplicationFacade.Instance.SendNotification("fte_command_msg", "deckCostExceed");
       }
   }
	public PageEventHandlerResult OnCardListItemDragStart(UICardPageItem item)
	{
		
        PageEventHandlerResult outResult = new PageEventHandlerResult();
        outResult.errorId = PageEventHandlerResultId.NOTHING;
        
        // Shows the shine effect when the storage has an empty slot. The result is NOTHING in
        // either case.
        if (storage.GetEmptySlot()!=null)
        {
            go_shine.gameObject.SetActive(true);

            return outResult;
        }

				return outResult;
	}
 
	public PageEventHandlerResult OnCardListItemDragDrop(UICardPageItem item)
	{
	

        PageEventHandlerResult outResult = new PageEventHandlerResult();
        outResult.errorId = PageEventHandlerResultId.NOTHING;
        
        // The shine is hidden first, whatever the outcome of the drop.
        go_shine.gameObject.SetActive(false);

                // A drop that doesn't reach the storage returns NOTHING, which leaves the page
                // unchanged.
                if (!WillCardDragIn(item)) return outResult;

                // A card whose baseId the proxy reports as duplicated is refused with
                // CARD_DUPLICATED.
                if (storage.IsDuplicated(item.GetData().data))
                {
                    outResult.errorId = PageEventHandlerResultId.ERROR;
                    outResult.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_DUPLICATED);
                    storage.ResetAddSelectedState();
                    return outResult;
                }

                StorageItem storageItem = storage.GetAvailableSlot();
                if (storageItem != null)
                {
                    // An occupied slot gives REPLACE, carrying the evicted card with parted reset
                    // to 0. An empty slot gives DELETE, carrying the current page number. In both
                    // cases the slot then takes the dropped card.
                    if (storageItem.data != null)
                    {
                        outResult.errorId = PageEventHandlerResultId.REPLACE;
                        storageItem.data.parted = 0;
                        outResult.arguments = new SimpleEventArgs(storageItem.data);
                    }
                    else
                    {
                        outResult.errorId = PageEventHandlerResultId.DELETE;
                        outResult.arguments = new SimpleEventArgs(cardPage.GetCurPage());
                    }

                    storageItem.ReplaceData(item.GetData().data);
                     ApplicationFacade.Instance.SendNotification("fte_finish_draging");
                }
                else
                {
                    // When no slot is available, the result is CARD_FULL and the storage is left
                    // as it was.
                    outResult.errorId = PageEventHandlerResultId.ERROR;
                    outResult.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_FULL);
                }
                storage.ResetAddSelectedState();
                return outResult;
	}

	public PageEventHandlerResult ClickToShowCard(UICardPageItem item)
	{
        PageEventHandlerResult outResult = new PageEventHandlerResult();
        // Clicking a card always answers SHOWINFO.
        outResult.errorId = PageEventHandlerResultId.SHOWINFO;
        return outResult;
	}

    public void DelCardFromStorage(object sender, SimpleEventArgs args)
    {
        // args.data is read as a two-item list: the storage slot first, then the card it held.
        List<object> dataList = args.data as List<object>;
        StorageItem storageItem = dataList[0] as StorageItem;
        DeckItemVO data = dataList[1] as DeckItemVO;

        if (!WillCardDragOut(storageItem))
        {
            return;
        }

        // The card goes back onto the current warehouse page, with parted reset to 0.
        UICardPageItemVO vo = new UICardPageItemVO();
        vo.data = data;
        vo.data.parted = 0;
        cardPage.AddItem(vo, cardPage.GetCurPage());
        ApplicationFacade.Instance.SendNotification("fte_finish_draging");
    }

    protected bool WillCardDragIn(UIClicker clicker)
    {
        // A fast drag enters the storage only when its x momentum is below -1000, so -1200 enters
        // while -1000 and -800 do not. A slow drag enters when the item intersects the detection
        // area.
        bool bFastDragging = clicker.IsFastDraggingMomentum();

        if (bFastDragging)
        {
            Vector3 momentum = clicker.GetDraggingMomentum();
            if (momentum.x >= -1000f)
            {
                return false;
            }
            return true;
        }
        else
        {
            return clicker.IsIntersects(detectionAreaCollider.bounds);
        }
    }


    protected bool WillCardDragOut(UIClicker slot)
    {
        // Mirrors WillCardDragIn. A fast drag leaves only when its x momentum is above 1000, so
        // exactly 1000 stays. A slow drag leaves once it no longer intersects the detection area.
        bool bFastDraggingMomentum = slot.IsFastDraggingMomentum();

        if (bFastDraggingMomentum)
        {
            Vector3 momentum = slot.GetDraggingMomentum();
            if (momentum.x > 1000f)
            {
                return true;
            }
            return false;
        }
        else
        {
            return !slot.IsIntersects(detectionAreaCollider.bounds);
        }
    }
    
	#region Handler function

    private void DealSwitchEvent(object sender, SimpleEventArgs args)
    {
        // args.data must hold a boxed int tab index; the cast throws for any other type.
        ApplicationFacade.Instance.SendNotification("menu_option_deck_editor_switch_tab",(int)args.data);
    }

	private bool OnCurrentTeamMemberDragging(StorageItem item)
	{
		return true;
	}

	#endregion


	#endregion

    DeckProxy GetProxy()
    {
        // Looks up the proxy by name on every call. The result is null if the registered object is
        // not a DeckProxy.
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}
