/*
 * Shows one deck card inside a single-slot storage table and reports when the player drags it out.
 * Setting content writes the card into slot 0, and the storage's drag-out event is forwarded to
 * the action handler as a removal request.
 */
using System;
using UnityEngine;
using ValnoVia.Core;
using System.Collections.Generic;

public class EvolveCardItem : MonoBehaviour {

    public IActionHandler actionHandler;

    public CardObj cardObj;
    public GameObject go_tip;
    public GameObject go_2x;

    protected DeckItemVO _data;

    public StorageTable storage;

    void Start()
    {
        storage.DragOutHandler += new System.EventHandler<SimpleEventArgs>(OnDragOut);
    }

    public DeckItemVO content
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value;
            // Slot 0 is the only slot used; if the table has no slot, the value is kept but
            // nothing is displayed.
            StorageItem slot = storage.GetSlot(0);
            if (slot != null)
            {
                slot.SetContent(_data, null);
            }
        }
    }
    	
    public void Refresh()
    {
        content = _data;
    }

    public void setStatLeft(bool left)
    {
    }

    public void showSelect(bool show)
    {
        go_tip.SetActive(show);
    }

    public void OnDragOut(object sender, SimpleEventArgs args)
    {
        List<object> argsArr = args.data as List<object>;
        // Storage drag-out events carry a list whose second entry is the card; a missing or
        // non-card entry sends nothing.
        DeckItemVO vo = argsArr[1] as DeckItemVO;
        if (vo != null && actionHandler != null)
        {
            actionHandler.handleAction("action_card_click_away_evolve", vo, this);
        }
    }
}
