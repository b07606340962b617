/*
 * Storage grid that shows one squad's slice of the shared DeckProxy.cardSlots list. Squad n
 * occupies maxRows*maxColumns consecutive entries starting at n*maxRows*maxColumns. UpdateSquad
 * copies that slice into the slots and notifies listeners, and OnStorageChanged writes slot data
 * back to the same positions. Combo and stat queries go to DeckProxy with the current squad index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StorageDeck : StorageTable {

	/// <summary>
	/// The squad being shown, from 0 to 2; only UpdateSquad sets it, and only with a valid index.
	/// </summary>
	private int currentIndex;

	void Awake()
	{
        InitSquads();

	}

	void Update()
	{
	}

	void Start()
	{ 

	}

	public void SetContent(int n)
	{
		UpdateSquad(n);
	}

	public int GetIndex()
	{
		return currentIndex;
	}

    public bool IsDuplicated(DeckItemVO vo)
    {
        DeckProxy proxy = GetProxy();
        // Compares by the card's baseId through DeckProxy.
        return proxy.IsDuplicated(vo.baseId);
    }

    public List<ComboItemVO> GetSquadCombos()
    {
        DeckProxy proxy = GetProxy();
        return proxy.CaculateSquadCombo(currentIndex);
    }

    public int GetSquadProperty(string prop)
    {
        DeckProxy proxy = GetProxy();
        return proxy.CaculateSquadProperty(currentIndex, prop);
    }

    public override void OnStorageChanged()
    {

        for (int i = 0; i < maxRows; ++i)
        {
            for (int j = 0; j < maxColumns; ++j)
            {
                StorageItem item = slotList[i * maxColumns + j];
                if (item != null)
                {
                    // With 2 rows of 3 columns, squad 1, row 1, column 2 maps to cardSlots[6 + 3 +
                    // 2] = 11. Positions past the end of the list are skipped rather than added.
                    int index = currentIndex * (maxColumns * maxRows) + i * maxColumns + j;
                    if (index < DeckProxy.cardSlots.Count)
                    {
                        DeckProxy.cardSlots[index] = item.data;
                    }

                }
            }
        }
    }

    public void UpdateSquad(int index)
    {
        List<DeckItemVO> items = DeckProxy.cardSlots;

        // A null list or an index outside 0 to 2 leaves the current squad unchanged and sends no
        // update.
        if (items == null || index < 0 || index > 2) return;

        currentIndex = index;

        for (int i = 0; i < maxRows; ++i)
        {
            for (int j = 0; j < maxColumns; ++j)
            {
                StorageItem item = slotList[i * maxColumns + j];
                int n = (index) * (maxColumns * maxRows) + j + i * maxColumns;

                if (item != null)
                {
                    // Slots beyond the end of the list are cleared with null.
                    item.SetContent(n < items.Count ? items[n] : null); 
                }
            }
        }
        NotifyUpdate();
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }

}
