/*
 * Runs the deck edit screen: a card picker list, a storage of deck slots, top cost info and a
 * combo dialog, with the picker, top info and dialog created from prefabs in Awake. Opening and
 * closing share one TweenPosition. GetOut plays it forward, after which OnAniEnd loads and sorts
 * the cards. OnClickGoBack clears the picker, sets bClosing and plays it backward, so OnAniEnd
 * raises editEndHandler instead. Cards move by drag events: dropping a picker item fills an empty
 * storage slot and removes it from the picker, and dragging one out of storage adds it back to the
 * picker.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DeckEditPanelView : MonoBehaviour
{
	TweenPosition aniPos;

	public DeckTopInfo topInfoPrefab;
	DeckTopInfo topInfo; 

    public SkillDialog squadComboDlgPrefab;
    SkillDialog squadComboDlg;

	public SquadEditor editor;
    public CardPicker picker;
    public CardPicker cardPickerPrefab;
    public StorageDeck storage;
    public DeckTip deckTip;

    public GameObject go_shine;

    public event EventHandler<SimpleEventArgs> editEndHandler;

    /// <summary>
    /// Tells OnAniEnd whether the tween that just finished was the closing one.
    /// </summary>
    bool bClosing = false;

    void Awake()
    {
        aniPos = GetComponent<TweenPosition>();

        topInfo = Instantiate(topInfoPrefab) as DeckTopInfo;
        topInfo.transform.parent = transform;
        topInfo.transform.localPosition = new Vector3(0, 0, -1);
        topInfo.transform.localScale = new Vector3(1, 1, 1);

        squadComboDlg = Instantiate(squadComboDlgPrefab) as SkillDialog;
        squadComboDlg.transform.parent = transform;

		picker = Instantiate(cardPickerPrefab) as CardPicker;
		picker.transform.parent = transform;
		picker.transform.localScale = new Vector3(1, 1, 1);

		// After reparenting, the picker's ScreenAdapter switches to absolute offsets and readjusts
		// so it lays out under this panel.
		picker.GetComponent<ScreenAdapter>().isOffsetRelative = false;
		picker.GetComponent<ScreenAdapter>().ReAdjust();

        // The tip object comes from the picker instance, replacing whatever was assigned in the
        // inspector.
        deckTip = picker.deckTip;
    }

	void Start()
	{
        // Bound in Start, because the picker these events come from only exists after Awake.
        BindEvents();
		topInfo.SetContent();
	}

    void OnEnable()
    {
		squadComboDlg.gameObject.SetActive(false);
    }

    void OnDisable()
    {
    }

	public void GetOut()
	{
        // Resetting first makes each opening start from the tween's beginning.
        aniPos.ResetToBegin();
		aniPos.Play(true);
		bClosing = false;
	}

	void BindEvents()
	{
		picker.singleClickHandler +=ClickToShowCard;
		picker.dragDropHandler += OnCardListItemDragDrop;
		picker.dragStartHandler  += OnCardListItemDragStart;

        storage.DragOutHandler += DelCardFromStorage;
	}

    public void OnAniEnd()
    {
	    // Going forward, the list is filled and sorted; going backward, the edit is reported as
	    // finished.
	    if(bClosing)
        {
			if(editEndHandler is EventHandler<SimpleEventArgs>)
			{
				editEndHandler(this, null);
			}
        }
        else
        {  
			picker.UpdateCardList(GetProxy().GetCardInList());
			// Sorts by star, then by level, with true passed for both keys.
			picker.ReSort("star", true, "level", true);
        }
    }

	public void OnClickGoBack()
	{
		picker.Clear();
		bClosing = true;
		aniPos.Play(false);
	}

	public void SwitchSquad()
	{
		editor.SwitchSquad();
	}

	public void ShowCombo(ComboItemVO vo)
	{
		squadComboDlg.gameObject.SetActive(true);
		squadComboDlg.SetContent(vo);
	}

	public void SetEditor(int index)
	{
		editor.SetContent(index);
	}

	public void UpdateTop()
	{
		topInfo.SetContent();

		// The top info is refreshed either way; an over-budget cost also notifies the tutorial and
		// shows the exceed tip.
		if(topInfo.IsCostExceed())
		{
			ApplicationFacade.Instance.SendNotification (NotificationName.FTE_COMMAND_MSG, "deckCostExceed");
			deckTip.ShowTip(DataStr.getString("deck.editTip.exceed"));
		}
	}

    public void OnCardListItemDragStart(object sender, SimpleEventArgs args)
    {
        // The highlight appears only when there is an empty storage slot to drop into; the drop
        // handler hides it again.
        if (storage.GetEmptySlot() != null)
        {
            go_shine.gameObject.SetActive(true);
        }
    }

	public void OnCardListItemDragDrop(object sender, SimpleEventArgs args)
	{
        go_shine.gameObject.SetActive(false);

		// args.data is a list whose first element is the dragged CardListItem.
		List<object> vo = args.data as List<object>;
        
		CardListItem item = vo[0] as CardListItem;

        // A card already in storage is refused with a tip, and the picker is left unchanged.
        if (storage.IsDuplicated(item.data))
        {
            deckTip.ShowTip(DataStr.getString("deck.editTip.duplicated"));
            return;
        }

		// The card leaves the picker only when a slot took it; a full storage shows the full tip
		// instead.
		if(storage.PutIntoEmptySlot(item.data))
		{
			picker.DelCard(item);
            ApplicationFacade.Instance.SendNotification("fte_finish_draging");
		}
        else
        {

            deckTip.ShowTip(DataStr.getString("deck.editTip.full"));
        }
	}

	public void ClickToShowCard(object sender, SimpleEventArgs args)
	{
		CardListItem item = args.data as CardListItem;
		
		ApplicationFacade.Instance.SendNotification(NotificationName.SHOW_CARDBROWSER, item.data);
	}

    public void DelCardFromStorage(object sender, SimpleEventArgs args)
    {
           List<object> vo = args.data as List<object>;

           // For drags out of storage, the second element of the list holds the card data to
           // return to the picker.
           DeckItemVO item = vo[1] as DeckItemVO;

           picker.AddCard(item, true);

           ApplicationFacade.Instance.SendNotification("fte_finish_draging");
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
    }
}
