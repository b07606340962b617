/*
 * Lays out a list of card data objects as a vertically paged NGUI grid, with row × coloumn cells
 * per page; changing page tweens parentScrollPanel up by one page height per page. Only a window
 * made of the current page and its neighbours, up to three pages of cells, is backed by pooled
 * UICardPageItem objects, and SetCurPageContent rebinds that pool to data indices on every page
 * change. ShowShaderItems fills the empty cells after the last card with placeholder items drawn
 * from a second pool. SetPageContents is the main entry point: on first use it runs InitPage, then
 * sorts the data and rebuilds the pool, the page count, the page icons and the placeholders, and
 * finally assigns curPage, whose setter drives the visible refresh. Throughout, a null pageItems
 * means the component has not been initialized yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICardPage : MonoBehaviour {
    /// <summary>
    /// Number of cells per grid row; every index-to-cell mapping uses index % coloumn for the
    /// column and index / coloumn for the row.
    /// </summary>
    public int coloumn;
    //单元项之间的间距
    public int space;
    /// <summary>
    /// Number of rows per page, so one page holds row * coloumn cards.
    /// </summary>
    public int row;
    //玩家卡展示界面
    public UICardPageItem pageItemPrefab;
    //待组卡界面
    public UICardPageItem pageItemShaderPrefab;
    /// <summary>
    /// Content root that is moved up by pageHeight * (page - 1) to show a page; every item and
    /// placeholder is positioned in its local space.
    /// </summary>
    public Transform parentScrollPanel;

    /// <summary>
    /// Read by InitItems, which negates the comparison result when this is true so the default
    /// order is highest score first.
    /// </summary>
    public bool descSort = true;

    //true : show markbutton
    public bool isShowMarkButton;
    /// <summary>
    /// Copied onto each item's party symbol by SetPageContentDatas and SetPartySymbolActive.
    /// </summary>
    public bool isShowPartySymbol = true;

    //缓存Item
    private List<UICardPageItem> pageItems;
    //所有的item，不管当前哪一页
    protected List<UICardPageItemVO> itemsVO;
    //非当前显示的item重复利用
    private Queue<UICardPageItem> cacheItems;

    //待组卡界面可以替换的shader
    private List<UICardPageItem> pageItemShaders;
    /// <summary>
    /// Pool of hidden placeholders reused by ShowShaderItems before it instantiates new ones.
    /// </summary>
    private Queue<UICardPageItem> cacheItemShaders;

    /// <summary>
    /// When ReSort runs, the card held here is found again and its checkbox is re-checked, so the
    /// selection survives re-ordering.
    /// </summary>
    public UICardPageItemVO currentFocusPageItem;
    /// <summary>
    /// Maps each page number, starting at 1, to the panel y position for that page; AdjustPage
    /// snaps to the nearest entry.
    /// </summary>
    private Dictionary<int, float> pagePosList;
    private SortSelector sortSelector;
    public SortSelector sortSelectorPrefab;
    /// <summary>
    /// The page number stored behind the curPage property; the lowest page is always 1.
    /// </summary>
    private int currentPage, minPageNum = 1;
    private float itemWidth, itemHeight;
    private float pageWidth, pageHeight;
    private int maxPageNum;

    private float minPagePos, maxPagePos;
    /// <summary>
    /// Number of pooled card items: at most three pages of cells, and never more than the number of
    /// cards.
    /// </summary>
    private int maxItemDisplayNumber;
    private Vector3 curPageOldPos;

    //Item和页码的相对位置；cooperate with pageIconSpace
    public Transform pageIconPanel;
    public GameObject pageIconItemPrefab;
    /// <summary>
    /// Extra horizontal offset of the page icon column, added after it is placed just right of the
    /// page edge.
    /// </summary>
    public int pageIconRelativePos;
    /// <summary>
    /// Clickable strip beside the grid; InitPage gives it a height of pageHeight, and
    /// InitPageIconPanel moves it down by half the height of the icon column.
    /// </summary>
    public BoxCollider changePageCollider;

    // cooperate with pageIconRelativePos
    public int pageIconSpace;
    private List<UISprite> pageIconSprites;
    private float pageIconHeight, pageIconWidth;

    //立绘/拖动所在的工作区域
    public delegate PageEventHandlerResult   DropHandler(UICardPageItem item);
    public DropHandler dropHandler;
    public delegate PageEventHandlerResult   ClickHandler(UICardPageItem item);
    public ClickHandler clickHandler;
    public delegate PageEventHandlerResult   DragStartHandler(UICardPageItem item);
    public DragStartHandler dragStartHandler;

    //队伍中点击卡牌
    public delegate PageEventHandlerResult MarkCardHandler(UICardPageItem item, bool isMarked);
    public delegate void MarkCardNotification(UICardPageItem item, bool isMarked);
    public MarkCardNotification markCardNatification;
    public MarkCardHandler markCardHandler;

    //pageItem drop to slot
    public bool enableClickAndDrag = false;

    //限制在x轴上是否可以拖拽滑动
    bool canDragX = true;
    /// <summary>
    /// canDragX is private and changed only through SetCanDragX, while this Y flag is public.
    /// </summary>
    public bool canDragY = true;

    //捕捉卡的被点击事件，提给删除队伍创建处理
    public Action<UICardPageItemVO, UICheckbox> listenerMarkHandler;

    /// <summary>
    /// If true, OnEnable rebuilds the layout from itemsVO at the current page whenever the
    /// component becomes enabled again.
    /// </summary>
    public bool needResortOnEnable = true;

    /// <summary>
    /// Every assignment, even to the same value, clamps the value to 1..maxPageNum, starts a 0.1
    /// second tween of the panel to y = pageHeight * (page - 1), and refreshes the icons, the
    /// pooled items and the placeholders. For example, with pageHeight 400, setting page 3 tweens
    /// the panel to y = 800.
    /// </summary>
    private int curPage
    {
        set
        {
            currentPage = Mathf.Clamp(value, minPageNum, maxPageNum);
            int posY = currentPage - 1;
            TweenPosition.Begin(parentScrollPanel.gameObject, 0.1f, new Vector3(0, pageHeight * posY));
            SetPageIcon();
            SetCurPageContent();
            ShowShaderItems();
        }
        get { return currentPage; }
    }

    /// <summary>
    /// Creates the sort selector once, parks it far off to the left at x = -1000, scales it like a
    /// page icon, fills it with the sort options and routes the chosen option to OnSortCards.
    /// </summary>
    void Start()
    {
        if (sortSelector == null) {
            sortSelector = Instantiate(sortSelectorPrefab) as SortSelector;
            sortSelector.transform.parent = this.transform;
            sortSelector.transform.localPosition = new Vector3(-1000f, 0, -50);
            sortSelector.transform.localScale = this.pageIconItemPrefab.transform.localScale;

            sortSelector.SetContent(GetSortConfgs());
            sortSelector.optionSlectedHandler
                    += this.OnSortCards;
        }
    }

    /// <summary>
    /// Builds the options shown by the sort selector. Date and clan appear once, while HP, ATK,
    /// cost and star each appear twice, differing only in the third constructor argument;
    /// subclasses may override the list.
    /// </summary>
    protected virtual List<SortOptionCfg> GetSortConfgs()
    {
        string sortTime = DataStr.getString("deck.sortby.date");
        string sortCamp = DataStr.getString("deck.sortby.clan");
        string HPStr    = DataStr.getString("deck.sortby.hp");
        string ATKStr   = DataStr.getString("deck.sortby.atk");
        string starStr  = DataStr.getString("deck.sortby.star");
        string costStr  = DataStr.getString("deck.sortby.cost");

        var configs = new List<SortOptionCfg>();
        configs.Add(new SortOptionCfg(sortTime, "timestamp", true, false));
        configs.Add(new SortOptionCfg(sortCamp, "clan", true, false));
        configs.Add(new SortOptionCfg(HPStr, "HP", true, true));
        configs.Add(new SortOptionCfg(ATKStr, "ATK", true, true));
        configs.Add(new SortOptionCfg(costStr, "cost", true, true));
        configs.Add(new SortOptionCfg(starStr, "star", true, true));
        configs.Add(new SortOptionCfg(HPStr, "HP", false, true));
        configs.Add(new SortOptionCfg(ATKStr, "ATK", false, true));
        configs.Add(new SortOptionCfg(costStr, "cost", false, true));
        configs.Add(new SortOptionCfg(starStr, "star", false, true));
        return configs;
    }

    /// <summary>
    /// Maps an error type to its localized message; any value not listed returns an empty string.
    /// </summary>
    static public string GetErrorStr(ECardPageErrorType errkey)
    {
        switch(errkey) {
            case ECardPageErrorType.CARD_FULL:
                return DataStr.getString("deck.editTip.full");
            case ECardPageErrorType.CARD_DUPLICATED:
                return DataStr.getString("deck.editTip.duplicated");
            case ECardPageErrorType.CARD_IN_PARTY:
                return DataStr.getString("card.status.inParty");
            case ECardPageErrorType.CARD_LOCKED:
                return DataStr.getString("card.status.wasLocked");
            case ECardPageErrorType.CARD_MAX_LEVEL:
                return DataStr.getString("card.status.maxlevel");
            default:
                return string.Empty;
        }
    }


    /// <summary>
    /// Receives the option chosen in the sort selector; args.data must be a SortOptionCfg, because
    /// its prop and isDesc are read without a null check.
    /// </summary>
    public virtual void OnSortCards(object sender, SimpleEventArgs args)
    {
        SortOptionCfg cfg = args.data as SortOptionCfg;
        HDebug.Log("do the fucking sorting ....\n");
        ReSort( cfg.prop, cfg.isDesc);
    }

    string mProp1;
    bool mDesc1;

    /// <summary>
    /// 二选一排序
    /// </summary>
    public void ReSort(string prop1 = "star", bool desc1 = true)
    {
        try {
            mProp1 = string.IsNullOrEmpty(prop1) ? "star" : prop1;
            mDesc1 = desc1;
            SortingCard.TwiceSort2(itemsVO, mProp1, mDesc1);

            if (pageItems == null) {
                InitPage();
            }
            SetPageContentDatas();
            SetPageInfo();
            InitPageIconPanel();
            ShowShaderItems();

            curPage = 1;

            //排序后，保持之前进行选中逻辑。
            if (currentFocusPageItem != null) {
                // PingItem moves to the page that holds the focused card, so the checkbox that
                // gets checked belongs to the item now showing that card.
                var go = PingItem(currentFocusPageItem.data.id);
                if (go != null) {
                    /* 之所以选择 checkbox，是因为担心 icon 被替换，filter，lock状况改变，
                     * 卡片 slider 等情况，不如选择本身绑定 onclick 事件的 checkbox
                     */
                    var itemComp = go.GetComponent<UICardPageItem>();
                    var comp = go.GetComponent<UICheckbox>();
                    if (itemComp != null && comp != null && !comp.isChecked) {
                        comp.isChecked = true;
                    }
                }
            }
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// 添加项对象
    /// </summary>
    public void AddItem(UICardPageItemVO item , int currentPage = 1)
    {
        itemsVO.Add(item);
        SetPageContents(itemsVO , currentPage);
    }

    /// <summary>
    /// 减少项对象
    /// </summary>
    public void DeleteItem(UICardPageItemVO item, int currentPage = 1)
    {
        if (itemsVO.Contains(item))
        {
            itemsVO.Remove(item);
            SetPageContents(itemsVO, currentPage);
        }
    }

    /// <summary>
    /// 替换对象
    /// </summary>
    public void ReplaceItem(UICardPageItemVO oldItem, UICardPageItemVO newItem)
    {
        if (itemsVO.Contains(oldItem))
        {
            itemsVO.Remove(oldItem);
        }
        itemsVO.Add(newItem);
        SetPageContents(itemsVO, curPage);
    }

    /// <summary>
    /// 移除列表
    /// </summary>
    public void DeleteItemsList(IList<UICardPageItemVO> list, int currentPage = 1)
    {
        foreach (UICardPageItemVO x in list)
        {
            if (itemsVO.Contains(x))
            {
                itemsVO.Remove(x);
            }
        }
        SetPageContents(itemsVO, currentPage);
    }

    /// <summary>
    /// 设置回调
    /// </summary>
    public void SetHandeler(DropHandler dropEvent = null, ClickHandler clickEvent = null,
                            DragStartHandler dragStartEvent = null,
                            MarkCardHandler markCardEvent = null,
                            MarkCardNotification notificationMarkEvent = null)
    {
        dropHandler = dropEvent;
        clickHandler = clickEvent;
        dragStartHandler = dragStartEvent;
        markCardHandler = markCardEvent;
        markCardNatification = notificationMarkEvent;
    }


    /// <summary>
    /// 设置页面所有Icon和Shader状态值
    /// </summary>
    public void SetPageContents(List<UICardPageItemVO> items, int curpage = 1)
    {
        if (pageItems == null) {
            InitPage();
        }
        InitItems(items);
        if (!String.IsNullOrEmpty(mProp1)) {
            ReSort(mProp1, mDesc1);
        }

        // Example: with 2 rows and 3 columns, 20 cards give min(18, 20) = 18 pooled items and 4
        // cards give 4.
        maxItemDisplayNumber = Math.Min(row * coloumn * 3, items.Count);

        
        SetPageContentDatas();
        // Snaps the panel to the top so going back to page 1 does not tween from the old scroll
        // position.
        if (curpage == 1) {
            parentScrollPanel.transform.localPosition = Vector3.zero;
        }
        SetPageInfo();
        InitPageIconPanel();
        ShowShaderItems();
        curPage = curpage;
        
    }

    /// <summary>
    /// 翻页
    /// </summary>
    public void ChangeCurPage(int param)
    {
        // A positive param moves down toward higher pages; the setter clamps the result, so
        // stepping past either end stays on the first or last page.
        curPage = curPage + param;
    }

    /// <summary>
    /// 每次加载游戏或者返回上一界面时需要重置页码项和Shader项
    /// </summary>
    public void ClearPageContent()
    {
        if (pageItems == null)
        {
            return;
        }
        foreach (UICardPageItem pageItem in pageItems)
        {
            cacheItems.Enqueue(pageItem);
            pageItem.gameObject.SetActive(false);
        }
        pageItems.Clear();
        itemsVO.Clear();

        foreach (UISprite icon in pageIconSprites)
        {
            // Each icon sprite sits under its own instantiated icon object, so the parent is
            // destroyed to remove the whole clone.
            DestroyImmediate(icon.transform.parent.gameObject);
        }
        pageIconSprites.Clear();

        currentFocusPageItem = null;
    }

    //init page information ,not contain cards(icon widget).
    private void InitPageIconPanel()
    {
        foreach (UISprite icon in pageIconSprites)
        {
            DestroyImmediate(icon.transform.parent.gameObject);
        }
        pageIconSprites.Clear();

        GameObject objectIcon;
        for (int i = 0; i < maxPageNum; i++)
        {
            objectIcon = Instantiate(pageIconItemPrefab) as GameObject;
            objectIcon.transform.parent = pageIconItemPrefab.transform.parent;
            objectIcon.transform.localScale = pageIconItemPrefab.transform.localScale;
            objectIcon.SetActive(true);
            objectIcon.transform.localPosition = pageIconItemPrefab.transform.localPosition - new Vector3(0, (pageIconHeight + pageIconSpace)* i, 0);
            // The "icon" child of each clone is stored, and its alpha later marks the current
            // page.
            pageIconSprites.Add(objectIcon.transform.FindChild("icon").GetComponent<UISprite>());
        }

        //定位PageIconSprite的位置
        Vector3 position = pageIconPanel.localPosition;
        position.x = (pageWidth + pageIconWidth)/2 + pageIconRelativePos;
        position.y = (pageIconHeight + pageIconSpace)* maxPageNum/2;
        pageIconPanel.localPosition = position;

        position = changePageCollider.transform.localPosition;
        position.y = -(pageIconHeight + pageIconSpace)*maxPageNum/2;
        changePageCollider.transform.localPosition = position;
    }

    /// <summary>
    /// Computes the page count as the ceiling of count / (row * coloumn), with a minimum of 1. For
    /// example, 13 cards with 6 cells per page give 13 / 6 = 2 with remainder 1, so 3 pages, and 0
    /// cards give 1 page. It also publishes the panel y range shared by all UICardPageItem objects
    /// and fills pagePosList.
    /// </summary>
    private void SetPageInfo()
    {
        //Page计算
        int count = itemsVO.Count;
        maxPageNum = count / (row * coloumn);
        if (count % (row * coloumn) != 0)
        {
            maxPageNum = count / (row * coloumn) + 1;
        }


        maxPageNum = Math.Max(1, maxPageNum);

        minPagePos = -itemHeight / 2;
        maxPagePos = pageHeight * (maxPageNum - 1) + itemHeight / 2;

        // These limits are static, so they are shared by every UICardPageItem in every card page.
        UICardPageItem.minLocalPosY = minPagePos;
        UICardPageItem.maxLocalPosY = maxPagePos;


        pagePosList.Clear();
        for (int i = 0; i < maxPageNum; i++)
        {
            pagePosList.Add(i + 1, i * pageHeight);
        }
    }

    /// <summary>
    /// Snaps to the page whose stored y is closest to the panel's current y. For example, with
    /// pageHeight 400 and y = 650 over three pages, the distances are 650, 250 and 150, so page 3
    /// is chosen. On a tie the lower page wins because the comparison is strict.
    /// </summary>
    public void AdjustPage()
    {
        float unitY = parentScrollPanel.transform.localPosition.y;

        float minY = float.MaxValue;
        int tmpPage = curPage;

        //校对当前页码数
        for (int i = 0; i < maxPageNum; i++)
        {
            if (Math.Abs(unitY - pagePosList[i + 1]) < minY)
            {
                minY = Math.Abs(unitY - pagePosList[i + 1]);
                tmpPage = i + 1;
            }
        }
        curPage = tmpPage;
    }

    /// <summary>
    /// Makes only the current page's icon visible by setting its alpha to 1 and every other icon's
    /// alpha to 0.
    /// </summary>
    private void SetPageIcon()
    {
        if (pageIconSprites != null)
        {
            for (int i = 0; i < pageIconSprites.Count; i++)
            {
                //当前项
                if (i + 1 == curPage)
                {
                    pageIconSprites[i].alpha = 1;
                }
                else
                {
                    pageIconSprites[i].alpha = 0;
                }
            }
        }
    }

    /// <summary>
    /// One-time setup run when pageItems is null. It creates every collection and measures the item
    /// and icon templates. It sizes the colliders, sets the clip area of the scroll panel's parent
    /// UIPanel to exactly one page centred on its origin, and moves the item template to the centre
    /// of the top-left cell, which then serves as the origin for every cell.
    /// </summary>
    private void InitPage()
    {
        pageItems = new List<UICardPageItem>();
        itemsVO = new List<UICardPageItemVO>();
        pageIconSprites = new List<UISprite>();
        cacheItems = new Queue<UICardPageItem>();
        pageItemShaders = new List<UICardPageItem>();
        cacheItemShaders = new Queue<UICardPageItem>();

        pagePosList = new Dictionary<int, float>();
        itemWidth = NGUIMath.CalculateRelativeWidgetBounds(pageItemPrefab.transform).size.x * pageItemPrefab.transform.localScale.x;
        itemHeight = NGUIMath.CalculateRelativeWidgetBounds(pageItemPrefab.transform).size.y * pageItemPrefab.transform.localScale.y;

        //限制碰撞体大小，约束滑动事件
        BoxCollider boxCollider = pageItemPrefab.GetComponent<BoxCollider>();
        Vector3 size = NGUIMath.CalculateRelativeWidgetBounds(pageItemPrefab.transform).size;
        // The hit box grows by 1.5 * space on each axis beyond the widget bounds, and the
        // placeholder template gets the same size.
        size.x += space * 1.5f;
        size.y += space * 1.5f;
        size.z = 0f;
        boxCollider.size = size;
        pageItemShaderPrefab.GetComponent<BoxCollider>().size = boxCollider.size;

        pageWidth = coloumn * (itemWidth + space);
        pageHeight = row * (itemHeight + space);

        //设置Panel裁剪范围参数
        Vector4 range = parentScrollPanel.parent.GetComponent<UIPanel>().clipRange;
        range.x = 0;
        range.y = 0;
        range.z = pageWidth;
        range.w = pageHeight;
        parentScrollPanel.parent.GetComponent<UIPanel>().clipRange = range;

        //所有的Item最后考虑均相对于Panel左上角的对齐
        Vector3 position = pageItemPrefab.transform.localPosition;
        position.x = -pageWidth / 2 + itemWidth / 2;
        position.y = pageHeight / 2 - itemHeight / 2;
        pageItemPrefab.transform.localPosition = position;

        //Reset Mark State
        pageItemPrefab.IsMarked = false;
        
        //Active False PageItemPrefab且不回收
        pageItemPrefab.gameObject.SetActive(false);

        //set page Icon
        pageIconHeight = NGUIMath.CalculateRelativeWidgetBounds(pageIconItemPrefab.transform).size.y * pageIconItemPrefab.transform.localScale.y;
        pageIconWidth = NGUIMath.CalculateRelativeWidgetBounds(pageIconItemPrefab.transform).size.x * pageIconItemPrefab.transform.localScale.x;
        Transform icon = pageIconItemPrefab.transform.FindChild("icon");
        boxCollider = icon.GetComponent<BoxCollider>();
        size = boxCollider.size;
        //意图是让无论Icon为何种形状(高度和宽度为何值)，均保持pageIconSpace的间隔
        size.x = (pageIconWidth + pageIconSpace)/icon.localScale.x;
        size.y = (pageIconHeight + pageIconSpace)/icon.localScale.y;
        boxCollider.size = size;

        size = changePageCollider.size;
        size.y = pageHeight;
        changePageCollider.size = size;

        pageIconItemPrefab.SetActive(false);
    }

    //设置Item显隐和定位
    private void SetPageContentDatas()
    {
        Vector3 positionInit = pageItemPrefab.transform.localPosition;
        for (int i = 0; i < maxItemDisplayNumber; i++)
        {
            //X方向上的列Index
            int colum = i % coloumn;
            //Y方向上的行Index
            int row = i / coloumn;

            UICardPageItem pageItem = null;
            if (i < pageItems.Count)
            {
                pageItem = pageItems[i];
            }
            else
            {
                if (cacheItems.Count > 0)
                {
                    pageItem = cacheItems.Dequeue();
                }
                //new
                if (pageItem == null) {
                    pageItem = Instantiate(pageItemPrefab) as UICardPageItem;
                    pageItem.transform.parent = this.pageItemPrefab.transform.parent;
                    pageItem.transform.localScale = pageItemPrefab.transform.localScale;


                    // The click listener and the mark handler are attached only to newly
                    // instantiated items; items taken from the cache keep whatever they were given
                    // before.
                    if (enableClickAndDrag) {
                        pageItem.initClickEventListener();
                    }

                    if (listenerMarkHandler != null) {
                        pageItem.listenerMarkHandler = listenerMarkHandler;
                    }
                }
                pageItems.Add(pageItem);
            }

            //隐藏显示，定义位置和连接数据
            pageItem.transform.localPosition = positionInit + new Vector3(colum * (itemWidth + space), -row * (itemHeight + space), 0);
            pageItem.gameObject.SetActive(false);

            pageItem.SetPageIndex(1 + i / (coloumn * this.row));

            pageItem.markButton.SetActive(isShowMarkButton);
            pageItem.setEnablePartySymbol( isShowPartySymbol );

            if (pageItem.GetComponent<UIPanel>()) { DestroyImmediate(pageItem.GetComponent<UIPanel>()); }
        }

        //将超出部分标记为不可见并移到缓存区
        int j = itemsVO.Count;
        while (j < pageItems.Count)
        {
            UICardPageItem pageItem = pageItems[j];
            if (pageItem.GetComponent<UIPanel>()) { DestroyImmediate(pageItem.GetComponent<UIPanel>()); }
            pageItem.gameObject.SetActive(false);
            cacheItems.Enqueue(pageItem);
            pageItems.Remove(pageItem);
        }
    }
    /// <summary>
    /// Default order with a numeric key of star * 10^10 + (HP + ATK) * 10^4 + baseId * 10 +
    /// evolveLevel, with ties broken by gid and then by id. For example, star 5, HP + ATK 3000,
    /// baseId 12 and evolveLevel 2 give 50030000122. List.Sort works in place, and itemsVO then
    /// refers to the caller's list itself.
    /// </summary>
    protected virtual void InitItems (List<UICardPageItemVO> items)
    {
        items.Sort(
            delegate(UICardPageItemVO vo1, UICardPageItemVO vo2)
            {
                var item1 = vo1.data;
                var item2 = vo2.data;
                double num1 = item1.star * Math.Pow(10, 10) + (item1.HP + item1.ATK) * Math.Pow(10, 4) + item1.baseId * 10 + item1.evolveLevel;
                double num2 = item2.star * Math.Pow(10, 10) + (item2.HP + item2.ATK) * Math.Pow(10, 4) + item2.baseId * 10 + item2.evolveLevel;
                int result = num1.CompareTo(num2);
                if (result == 0) {
                    result = item1.gid.CompareTo(item2.gid);
                }
                if (result == 0) {
                    result = item1.id.CompareTo(item2.id);
                }
                return (descSort ? -result : result);
            });
        itemsVO = items;
    }
    /// <summary>
    /// Subclass hook for binding one card to a shown item; the default passes true as the second
    /// argument.
    /// </summary>
    protected virtual void SetPageItemContent(UICardPageItem pageItem, UICardPageItemVO item)
    {
        pageItem.SetContent(item, true);
    }

    //待组卡界面Shader显示，每次获得新的数值都需要重新初始化
    private void ShowShaderItems()
    {
        if (pageItems == null)
        {
            return;
        }

        Vector3 positionInit = pageItemPrefab.transform.localPosition;

        //显示cur前后一页的待组卡项
        int maxShaderNum = row * coloumn;
        int minPage = Math.Max(this.curPage - 1, minPageNum);
        int maxPage = Math.Min(this.curPage + 1, maxPageNum);
        int minNum = Math.Max(0, (minPage - 1) * coloumn * row);
        int maxNum = maxPage * coloumn * row;

        //下面的逻辑是如果已有的项够“填补”一页后的项时，则待组卡界面只显示一页，否则显示两页
        int tmpNum = itemsVO.Count % maxShaderNum;
        // Rounds the card count up to a whole page, for example 20 becomes 24 with 6 cells per
        // page; with no cards it becomes one empty page of 6.
        int maxItemCount = tmpNum == 0 ? itemsVO.Count : itemsVO.Count + maxShaderNum - tmpNum;
        if (itemsVO.Count == 0)
        {
            maxItemCount = maxShaderNum;
        }

        for (int i = itemsVO.Count; i < Math.Min(maxNum, maxItemCount); i++)
        {
            int tmpI = i;
            int colum = tmpI % coloumn;
            int row = tmpI / coloumn;

            UICardPageItem itemShader = null;
            // Placeholders are reused in order, so the n-th empty cell after the last card always
            // takes pageItemShaders[n] when one exists.
            if (i - itemsVO.Count < pageItemShaders.Count)
            {
                itemShader = pageItemShaders[i - itemsVO.Count];
            }
            else
            {
                if (cacheItemShaders.Count > 0)
                {
                    itemShader = cacheItemShaders.Dequeue();
                }
                if (itemShader == null)
                {
                    itemShader = Instantiate(pageItemShaderPrefab) as UICardPageItem;
                    itemShader.transform.parent = this.pageItemShaderPrefab.transform.parent;
                    itemShader.transform.localScale = pageItemShaderPrefab.transform.localScale;
                }
                pageItemShaders.Add(itemShader);
            }

            itemShader.transform.localPosition = positionInit + new Vector3(colum * (itemWidth + space), -row * (itemHeight + space), 0);
            itemShader.gameObject.SetActive(true);
        }
        //若未填满一个页码内的格子,则按占满原格子处理
        if (maxNum < maxItemCount)
        {
            maxItemCount = itemsVO.Count;
        }

        // k is the number of placeholders kept, and every placeholder at or after k is hidden and
        // returned to the cache.
        int k = maxItemCount - itemsVO.Count;
        while (k < pageItemShaders.Count)
        {
            UICardPageItem pageItem = pageItemShaders[k];
            pageItem.gameObject.SetActive(false);
            cacheItemShaders.Enqueue(pageItem);
            pageItemShaders.Remove(pageItem);
        }
    }

    //显示或隐藏Panel上可见项并赋值,待翻页时调用；在非翻页情况下调用时可能导致BUG(先调用InitPage)
    private void SetCurPageContent()
    {
        if (pageItems != null && maxItemDisplayNumber  == pageItems.Count) //这个条件是为了显示激活-反激活的效果
        {
            Vector3 positionInit = pageItemPrefab.transform.localPosition;
            int maxPage = Math.Min(this.curPage + 1, this.maxPageNum);
            int minPage = Math.Max(this.curPage - 1, this.minPageNum);
            int maxNum = Math.Min(maxPage * coloumn * row, itemsVO.Count);
            int minNum = Math.Max(0, (minPage - 1) * coloumn * row);

            for (int i = 0; i < maxItemDisplayNumber; i++)
            {
                var idx = i + minNum;
                int colum = idx % coloumn;
                int row = idx / coloumn;

                //修正之前原本的位置和页码到当前数据项对应位置和页码
                pageItems[i].SetPageIndex(1 + idx / (coloumn * this.row));
                pageItems[i].transform.localPosition = positionInit + new Vector3(colum * (itemWidth + space), -row * (itemHeight + space), 0);
                if (itemsVO.Count > idx)
                {
                    pageItems[i].gameObject.SetActive(true);
                    SetPageItemContent(pageItems[i], itemsVO[idx]);
                }
                else
                {
                    pageItems[i].gameObject.SetActive(false);
                    // Hidden items are bound to the card at their slot index i, which is in range
                    // because maxItemDisplayNumber never exceeds the card count.
                    pageItems[i].SetContent(itemsVO[i], false);
                }
            }
        }
    }

    //在ParentScrollPanel Drag Start时调用
    public void OnDragStart()
    {
    }

    //在ParentScrollPanel Drag End时调用
    public void OnDragStop()
    {
    }

    /// <summary>
    /// A hit on one of the page icons jumps straight to that page. Any other hit compares the world
    /// y of the last NGUI raycast hit with 0: below 0 goes to the next page and otherwise to the
    /// previous page, and the setter clamps both.
    /// </summary>
    private void HandleChangePage(GameObject objectIcon)
    {
        //通过检测实际点击位置获得当前索引，此法由修复的BUG而启用
        for (int i = 0; i < pageIconSprites.Count; i++)
        {
            if (pageIconSprites[i].gameObject == objectIcon)
            {
                curPage = i + 1;
                return;
            }
        }
        if (UICamera.lastHit.point.y < 0)
        {
            curPage = curPage + 1;
        }
        else
        {
            curPage = curPage - 1;
        }
    }

    /// <summary>
    /// Stores the flag only after the pool exists, so a call made before initialization changes
    /// nothing and SetPageContentDatas keeps using the old value.
    /// </summary>
    public void SetMarkButtonsActive(bool bActive)
    {
        if (pageItems == null)
        {
            return;
        }

        this.isShowMarkButton = bActive;

        foreach (UICardPageItem item in pageItems)
        {
            item.markButton.SetActive(bActive);
        }
    }

    /// <summary>
    /// Stores the flag before the null check, so items built later still pick it up.
    /// </summary>
    public void SetPartySymbolActive (bool bActive)
    {
        this.isShowPartySymbol = bActive;

        if (pageItems == null)
        {
            return;
        }
        foreach (UICardPageItem item in pageItems )
        {
            item.setEnablePartySymbol( bActive );
        }
    }

    /// <summary>
    /// Clears marks on the pooled items only; cards outside the neighbour window have no item to
    /// clear.
    /// </summary>
    public void CancelItemsMarked ()
    {
        if (pageItems != null) {
            foreach (var item in pageItems) {
                item.IsMarked = false;
            }
        }
    }

    //必须是挡当前页的pageItem
    public void CancelItemMarked(DeckItemVO item, bool bTriggeredByItself)
    {
        if (pageItems != null)
        {
            foreach (var pageItem in pageItems)
            {
                if (pageItem.GetInnerData() == item && pageItem.IsMarked)
                {
                    pageItem.Mark(false, bTriggeredByItself);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Goes through the clamping setter, so out-of-range values land on page 1 or on the last page.
    /// </summary>
    public void SetCurPage(int currentPage)
    {
        curPage = currentPage;
    }

    public int GetCurPage()
    {
        return curPage;
    }

    public float PageWidth()
    {
        return pageWidth;
    }

    //限制在图鉴界面左右滚动
    public bool CanDragX()
    {
        return canDragX;
    }

    public void SetCanDragX (bool dragX)
    {
        canDragX = dragX;
    }

    /// <summary>
    /// Reuses the caller's list if one is given, otherwise creates it; only pooled items are
    /// scanned, so marks on cards outside the current window are not collected.
    /// </summary>
    public void GetMarkedCardsGID (ref List<int> cardId)
    {
        if (cardId == null)
        {
            cardId = new List<int>();
        }
        else
        {
            cardId.Clear();
        }
        foreach (var pageItem in pageItems)
        {
            if (pageItem.IsMarked)
            {
                cardId.Add(pageItem.GetInnerData().gid);
            }
        }
    }

    /// <summary>
    /// Same rules as GetMarkedCardsGID, but it collects the card objects instead of their gids.
    /// </summary>
    public void GetMarkedCards (ref List<DeckItemVO> cards)
    {
        if (cards == null)
        {
            cards = new List<DeckItemVO>();
        }
        else
        {
            cards.Clear();
        }
        foreach (var pageItem in pageItems)
        {
            if (pageItem.IsMarked)
            {
                cards.Add(pageItem.GetInnerData());
            }
        }
    }

    /// <summary>
    /// Returns the first marked card in pool order, or null when none is marked.
    /// </summary>
    public DeckItemVO GetAMarkedCard()
    {
        foreach (var pageItem in pageItems)
        {
            if (pageItem.IsMarked)
            {
                return pageItem.GetInnerData();
            }
        }
        return null;

    }

    /// <summary>
    /// Removes the data of each marked pooled item from the card list, then relays out at page 1.
    /// </summary>
    public void RemoveMarkedCards()
    {
        foreach (var pageItem in pageItems)
        {
            if (pageItem.IsMarked)
            {
                itemsVO.Remove(pageItem.GetData());
            }
        }
        SetPageContents(itemsVO, 1);
    }

    public int GetMarkedCardsNum ()
    {
        int num = 0;
        foreach (var pageItem in pageItems)
        {
            if (pageItem.IsMarked)
            {
                num++;
            }
        }
        return num;
    }


    /// <summary>
    /// Reapplies the layout and sort when the component becomes enabled again with cards loaded,
    /// staying on the current page.
    /// </summary>
    void OnEnable()
    {
        if (itemsVO != null && itemsVO.Count > 0 && needResortOnEnable) {
            SetPageContents(itemsVO, curPage);
        }
    }

    /// <summary>
    /// 从所有的card中 定位到一个card 上
    /// </summary>
    /// <param name="cardID"></param>
    /// <returns></returns>
    public GameObject PintItemFromAll(int cardID)
    {
        if (itemsVO == null || itemsVO.Count <= 0) {
            return null;
        }
        int count = itemsVO.Count;
        for (int i = 0; i < count; i++) {
            if (itemsVO[i] != null && itemsVO[i].data != null && itemsVO[i].data.id == cardID) {
                curPage = i / (coloumn * row) + 1;
                return PingItem(cardID);
            }
        }
        return null;
    }

    /// <summary>
    /// 定位当前item
    /// </summary>
    /// <returns></returns>
    public GameObject PingItem(int cardID)
    {
        if (pageItems == null )
        {
            return null;
        }

        foreach (var pageItem in pageItems)
        {
            if (pageItem != null)
            {
                var item = pageItem.GetInnerData();
                if (item != null && item.id == cardID)
                {
                    curPage = pageItem.GetPageIndex();
                    //翻页后数据重新分配，需要再次查找显示该卡的item
                    foreach (var p in pageItems)
                    {
                        if (p != null && p.GetInnerData() != null && p.GetInnerData().id == cardID)
                        {
                            return p.gameObject;
                        }
                    }
                    return pageItem.gameObject;
                }
            }
        }
        
        return null;
    }


    /// <summary>
    /// Matches by gid rather than by reference and moves to that page; when no pooled item matches,
    /// it goes back to page 1.
    /// </summary>
    public void FocusOn(UICardPageItem item)
    {
        var gid = item.GetInnerData().gid;
        foreach (var pageItem in pageItems) {
            if (pageItem.GetInnerData().gid == gid)
            {
                curPage = pageItem.GetPageIndex();
                return;
            }
        }
        curPage = 1;
    }

    /// <summary>
    /// Returns the placeholder for the given empty cell, counted from the first cell after the last
    /// card, or null when no such placeholder is active.
    /// </summary>
    public GameObject FindSlotObject(int index)            
    {
        if (pageItemShaders != null && pageItemShaders.Count > 0 && index < pageItemShaders.Count) {
            var pageItem = pageItemShaders[index];
            return pageItem.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 定位pageItems中的第一个item.
    /// </summary>
    /// <returns></returns>
    public GameObject PingFirstItem()
    {
        if (pageItems == null) {
            return null;
        }
        if (pageItems.Count > 0 && pageItems[0] != null) {
            return pageItems[0].gameObject;
        }

        return null;
    }

}

/// <summary>
/// Pairs one card with a mark flag; the parameterless constructor leaves data null, and
/// PintItemFromAll skips such entries.
/// </summary>
public class UICardPageItemVO
{
    public DeckItemVO data;
    public bool isMarked;

    public UICardPageItemVO(DeckItemVO vo)
    {
        data = vo;
    }
    public UICardPageItemVO()
    {

    }

    public UICardPageItemVO(DeckItemVO vo, bool marked)
    {
        this.data = vo;
        this.isMarked = marked;
    }
}
