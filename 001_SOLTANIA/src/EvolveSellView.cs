/*
 * View for selling cards by dragging them between a card picker and a storage table. Awake
 * instantiates the picker and the deck status from prefabs, and Start wires the drag and storage
 * events. Each storage change recomputes the sell total and tells the handler, so the sidebar can
 * update. A card dropped from the picker goes into the first empty slot and leaves the picker; a
 * card dragged out of storage returns to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValnoVia.Core;

[AddComponentMenu("CardGame/Evolve/EvolveSellView")]
public class EvolveSellView : MonoBehaviour
{
    public IActionHandler actionHandler;

    public CardPicker cardPicker;
    public CardPicker cardPickerPrefab;

    public GameObject go_deckStatusRoot;
    public DeckStatus deckStatusPrefab;
    private DeckStatus deckStatus;

    public StorageTable storage;
    public UILabel lb_cost;

    public UILabel l_gold;

    public GameObject go_highlight_frame;

    void Awake()
    {
        cardPicker = Instantiate(cardPickerPrefab) as CardPicker;
        cardPicker.transform.parent = this.transform;
        cardPicker.transform.localScale = new Vector3(1, 1, 1);
        deckStatus = Instantiate(deckStatusPrefab) as DeckStatus;
        deckStatus.transform.parent = go_deckStatusRoot.transform;

		deckStatus.transform.localScale = Vector3.one;
		deckStatus.transform.localPosition = Vector3.zero;
    }

    void Start()
    {
        // Start runs after Awake, so the instantiated picker exists when its events are
        // subscribed.
        cardPicker.dragStartHandler += new System.EventHandler<SimpleEventArgs>(OnCardListItemDragStart);
        cardPicker.dragDropHandler += new System.EventHandler<SimpleEventArgs>(OnCardListItemDragOut);
        storage.DragOutHandler += new System.EventHandler<SimpleEventArgs>(OnStorageItemDragout);
        storage.StorageUpdateHandler += new System.EventHandler<SimpleEventArgs>(OnStorageUpdate);
    }

    public void ResetData()
    {
        storage.ClearSlots();
    }

    public void setData(PlayerInfo info)
    {
        l_gold.text = info.gold.ToString();
        deckStatus.UpdateCardNum();
    }

    public void setCardList(List<DeckItemVO> cardList)
    {
        cardPicker.UpdateCardList(cardList);
        cardPicker.ReSort("star", false, "timestamp", true);
    }

	
    public void OnStorageItemDragout(object sender, SimpleEventArgs args)
    {
        List<object> argsArr = args.data as List<object>;
        // Storage drag events carry a list whose second entry is the card; anything else is
        // ignored.
        DeckItemVO vo = argsArr[1] as DeckItemVO;
        if (vo != null)
        {
            cardPicker.AddCard(vo, true);
        }
    }

    public void OnCardListItemDragStart(object sender, SimpleEventArgs args)
    { 
        HDebug.Log("OnCardListItemDragStart......\n");
		// The highlight appears only when a slot is free, since a drop into full storage is
		// ignored.
		if (storage.GetEmptySlot() != null)
		{
            go_highlight_frame.gameObject.SetActive(true);
		}
    }

    public void OnCardListItemDragOut(object sender, SimpleEventArgs args)
    { 
        go_highlight_frame.gameObject.SetActive(false);

        StorageItem slot = storage.GetEmptySlot();
         
        // With no empty slot, the card stays in the picker and no action is sent.
        if (slot != null)
            {
            List<object> argsArr = args.data as List<object>;
            // Picker drop events carry a list whose first entry is the dragged list item.
            CardListItem item = argsArr[0] as CardListItem;
            slot.DragIn(item.data);
            cardPicker.DelCard(item);
            actionHandler.handleAction("action_card_click_to_sell", item.data, item);
        }
    }

    public void OnStorageUpdate(object sender, SimpleEventArgs args)
    {
        int total_cost = 0;

        // Sums each stored card's gold: cards worth 100, 250 and 50 show 400, and empty storage
        // shows 0.
        foreach (DeckItemVO vo in storage.GetDeckItems())
        {
            total_cost += vo.gold;
        }
        lb_cost.text = total_cost.ToString();
        deckStatus.UpdateCardNum();
        actionHandler.handleAction("action_update_sell_storage", null, this);
    }
}
