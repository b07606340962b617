/*
 * Follower storage: a StorageTable whose slots hold the cards an enhancement consumes. AddCard
 * places a card in the slot from GetEmptySlot, getTrashCards and getSelectedNum read the filled
 * slots, and GetAnimCard returns the first filled one.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorageFollower : StorageTable
{
    public GameObject go_mask;
    public GameObject go_shine;

    // Update is called once per frame
    void Update()
    {
    }

    public void Clear()
    {
        foreach (StorageItem item in slotList)
        {
            item.Clear();
        }
    }

    public List<int> getTrashCards()
    {
        List<int> tcs = new List<int>();
        foreach (StorageItem item in slotList)
        {
            if (item.data != null)
            {
                tcs.Add(item.data.gid);
            }
        }

        return tcs;
    }

    public int getSelectedNum()
    {
        return slotList.FindAll(item => item.data != null).Count;
    }

    public void SetActive(bool bActive)
    {
        // Active hides the mask and shows the shine; inactive does the reverse.
        go_mask.SetActive(!bActive);
        go_shine.SetActive(bActive);
    }

    public void DelCard(StorageItem slot)
    {
        slot.DragOut(false);
    }

    public bool AddCard(DeckItemVO vo)
    {
        StorageItem empty = GetEmptySlot();
        // Returns false for null input or when no slot is empty, leaving the slots unchanged.
        if (vo == null || empty == null)
        {
            return false;
        }

        empty.DragIn(vo);

        return true;
    }

    public DeckItemVO GetAnimCard()
    {
        // Takes the first filled slot in list order, or returns null when all slots are empty.
        StorageItem empty = slotList.Find(item => item.data != null);
        return empty != null ? empty.data : null;
    }
}
