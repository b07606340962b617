/*
 * Scrollable list of the player's cards on a UICardGrid, with a count label, a sort selector and a
 * tip panel. Cards are built from cardListItemPrefab, added to the grid and re-sorted by two keys
 * remembered from the last sort, so later additions keep the chosen order. Item interactions come
 * back through OnCardClick, OnCardDragStart and OnCardDragDrop. They go out again as a facade
 * notification or as the dragStartHandler and dragDropHandler events. The grid's focus and snap
 * events are subscribed in Start.
 */
using System;
using PrideRo;
using UnityEngine;
using System.Collections.Generic;

public class CardPicker 
    : MonoBehaviour 
{
#region member variable
    //卡牌计数
	public UILabel              lb_cardNum;

    //卡牌列表
	public UICardGrid           grid;
    public SortSelector         sortSelector;

    public DeckTip              deckTip;
		
	public event System.EventHandler <SimpleEventArgs>  singleClickHandler;
    public event System.EventHandler <SimpleEventArgs>  dragDropHandler;
    public event System.EventHandler <SimpleEventArgs>  dragStartHandler;

    public CardListItem         cardListItemPrefab;

    private string              mProp1;
    private string              mProp2;

    private bool                mDesc1 = true;
    private bool                mDesc2 = true;


#endregion

    //--------------------------------------------------------------------------
	#region lifecycle method
	private void OnEnable()
	{
        UpdateCardNum();
	}

    private void OnDisable()
    {
        // A zero Y scale collapses the tip, so it stays hidden the next time the picker is shown.
        deckTip.transform.localScale = new Vector3(1,0,1);
    }
	// Use this for initialization
	void Start () 
	{
        this.grid.focusingHandler += this.OnCardFocused;
        this.grid.snapHandler += this.OnCardSnap;

        if(this.sortSelector!=null)
            this.sortSelector.optionSlectedHandler += this.OnSortCards;
    }	
	#endregion

	//--------------------------------------------------------------------------
	#region  操作接口
    public void UpdateCardList(List<DeckItemVO> cardList)
	{
	    this.Clear();

		if (cardList != null && cardList.Count > 0)
		{
			foreach (var card in cardList)
			{
				// Sorting is turned off for each card here, so ReSort doesn't run once for every
				// added card.
				this.AddCard(card,false);
            }
            this.FocusOnIndex(0);
		}
    }

	//更新当前卡牌数量
	public void UpdateCardNum()
	{
        // Cleared first so the label stays blank when the proxy or its data is missing. Otherwise
        // it reads like "12/50".
        Utils.SetLabel (this.lb_cardNum, string.Empty);
		if(PlayerInfoProxy.Instance()!=null) 
		{
            PlayerInfo data = PlayerInfoProxy.Instance().data;
			if(data!=null)
			  Utils.SetLabel (this.lb_cardNum, data.curCard + "/" + data.maxCard);
		}
	}

    public void Clear()
    {
        this.FocusOnIndex(0); //Focus the left of Card
        this.grid.Clear();    //Clear AddItem , Focus index is gone
    }

    public CardListItem AddCard(DeckItemVO vo,bool bSorting=true)
    {
        if (vo != null)
        {
            var it = (GameObject.Instantiate(cardListItemPrefab) as CardListItem);
            this.grid.AddItem(it.gameObject);
            it.SetContent(vo);

            if (bSorting)
            {
                // Reuses the stored keys. Before any ReSort they are null, and ReSort falls back
                // to star and then timestamp, both descending.
                this.ReSort(mProp1, mDesc1, mProp2, mDesc2);
            }
            return it;
        }

        return null;
    }

    public void DelCard(CardListItem view)
    {
        this.grid.RemoveItem(view.gameObject);
    }

    //Sort Call back
    public void OnSortCards(object sender, SimpleEventArgs args)
    {
        SortOptionCfg cfg = args.data as SortOptionCfg;

        // Only the first key comes from the selected option. The second goes back to timestamp,
        // descending.
        this.ReSort(cfg.prop,cfg.isDesc);
        this.FocusOnIndex(0);
    }

    //重新排序
    public void ReSort(string prop1 = "star", bool desc1 = true, string prop2 = "timestamp",bool desc2 = true)
    {
        try
        {
            mProp1 = string.IsNullOrEmpty(prop1) ? "star" : prop1;
            mDesc1 = desc1;
            mProp2 = string.IsNullOrEmpty(prop2) ? "timestamp" : prop2;
            mDesc2 = desc2;

            // A failing sort is logged and swallowed. repositionNow is then never set, so the grid
            // keeps its old layout.
            SortingCard.TwiceSort(grid.elements, mProp1, mDesc1, mProp2, mDesc2);
            this.grid.repositionNow = true;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void FocusOnIndex(int idx)
    {
        this.grid.FocusOnIndex(idx);
    }

    public void FocusOn(GameObject go)
    {
        int idx = this.grid.FindIndex(go);
        // FindIndex gives -1 when the object isn't in the grid, and the focus is left unchanged in
        // that case.
        if(idx > -1)
           this.FocusOnIndex(idx);
    }

    //焦点卡牌处于前景曝光位置
    private void OnCardFocused(object sender,SimpleEventArgs args)
    {
        SoundHelper.PlaySFX("SFX/Card/Active");
    }

    //卡牌快要移动到背景
    private void OnCardSnap(object sender, SimpleEventArgs args)
    {
    }	
	#endregion

	#region POINTER
    public void OnCardClick(CardListItem obj)
    {
        if (null != obj.data)
        {

            ApplicationFacade.Instance.SendNotification("showCardBrowser", obj.data);
        }
    }
	
	public void OnCardDragStart(CardListItem card)
	{
	    if(this.dragStartHandler !=null)
	        this.dragStartHandler(this,new SimpleEventArgs(card));
	}
	
	public void OnCardDragDrop(CardListItem card)
	{
        // The last raycast hit recorded by UICamera gives the drop target. Its collider may be
        // null.
        Collider col = UICamera.lastHit.collider;
        if ( dragDropHandler != null)
        {
            // Handlers receive a two-element list: index 0 is the dragged item, and index 1 is the
            // GameObject it was dropped on, or null.
            List<object> list = new List<object>();
            list.Add(card);
            list.Add(col != null ? col.gameObject : null );
            dragDropHandler(this, new SimpleEventArgs(list));
        }
	}
	#endregion
    public GameObject PingItem(int cardID)
    {
        // Linear search by card id. The first match is focused and returned, and null means no
        // listed card has that id.
        foreach (var go in grid.elements)
        {
            var content = go.GetComponent<CardListItem>();
            if (content != null && content.data.id == cardID)
            {
                FocusOn(content.gameObject);

                var panel = content.gameObject.GetComponent<UIDragPanelContents>();
                if(panel != null)
                   panel.enabled = false;

                return content.gameObject;
            }
        }
        return null;
    }

    public void ShowEmptyTip()
    {
        // The tip appears only while the grid holds no items.
        if (deckTip != null && grid.elements.Count == 0)
        {
            deckTip.ShowTip("There is no card ");
        }
    }

    public void ShowTip(string tip)
    {
        if (deckTip != null)
        {
            deckTip.ShowTip(tip);
        }
    }
}
