/*
 * Builds a grid of StorageItem slots from a template in Awake and acts as their hub. Slots call
 * back into it for each drag in, drag out or swap. Every change runs the virtual OnStorageChanged
 * hook and then raises StorageUpdateHandler, and drag outs also raise DragOutHandler with the slot
 * and the removed item. Query methods scan the slots in creation order to find empty, add-marked
 * or replace-marked slots and to collect their data.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorageTable : MonoBehaviour
{

    /// <summary>
    /// Consulted by StorageItem.DragOut for player-initiated drag outs only; returning false
    /// cancels the removal.
    /// </summary>
    public delegate bool DragOutDetecter(UIClicker item);
    public DragOutDetecter DragOutDetectHandler;

    public delegate bool DraggingHandle(StorageItem item);
    /// <summary>
    /// Called by a StorageItem when dragging of its filled slot begins.
    /// </summary>
    public DraggingHandle DraggingHandler;

    public GameObject slotRoot;

    protected List<StorageItem> slotList = new List<StorageItem>();

    //初始状态
    public GameObject template;
    public bool showItemSellPrice;

    public int maxRows = 1;
    public int maxColumns = 4;
    public int spacing = 128;
    /// <summary>
    /// -9999 is a sentinel meaning that rows reuse spacing; InitSquads applies it.
    /// </summary>
    public int verticalSpace = -9999;
    public Vector3 TemplateScale = new Vector3(1, 1, 1);

    public bool checkItemCollider = true;

    public event System.EventHandler<SimpleEventArgs> StorageUpdateHandler;
    public event System.EventHandler<SimpleEventArgs> DragOutHandler;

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

    //高亮
    public void HighLight(List<int> cards)
    {
        // Only lights matching slots and never turns others off, so callers clear with
        // TurnOffHighLight first to drop earlier highlights. The work is cards times slots.
        foreach (int cid in cards)
        {
            foreach (StorageItem item in slotList)
            {
                item.HighLight(cid);
            }
        }
    }

    public void TurnOffHighLight()
    {
        foreach (StorageItem item in slotList)
        {
            item.TurnOffHighLight();
        }
    }

    public void ResetAddSelectedState()
    {
        foreach (StorageItem item in slotList)
        {
            if (item != null)
            {
                item.SetAddSelectedState(false);
            }
        }
    }

    public StorageItem GetEmptySlot()
    {
        foreach (StorageItem item in slotList)
        {
            if (item != null && item.data == null)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Prefers the first slot marked for adding, which may already hold data outside the FTE
    /// screen, and falls back to the first empty slot in slot order.
    /// </summary>
    public StorageItem GetAvailableSlot()
    {
        foreach (StorageItem item in slotList)
        {
            if (item != null && item.isAddSelected == true)
            {
                return item;
            }
        }

        foreach (StorageItem item in slotList)
        {
            if (item != null && item.data == null)
            {
                return item;
            }
        }

        return null;
    }

    public StorageItem GetReplaceSlot()
    {
        foreach (StorageItem item in slotList)
        {
            if (item != null && item.isReplaceSelected == true)
            {
                return item;
            }
        }
        return null;
    }

    public void ResetReplaceSlotState()
    {
        foreach (StorageItem item in slotList)
        {
            if (item != null)
            {
                item.SetReplaceSelectedState(false);
            }
        }
    }

    public StorageItem GetSlot(int idx)
    {
        // An index at or past Count returns null.
        return idx < slotList.Count ? slotList[idx] : null;
    }

    public int GetFilledSlotNum()
    {
        int num = 0;
        foreach (StorageItem item in slotList)
        {
            num += item.data == null ? 0 : 1;
        }
        return num;
    }

    public List<DeckItemVO> GetDeckItems()
    {
        List<DeckItemVO> items = new List<DeckItemVO>();

        foreach (StorageItem item in slotList)
        {
            if (item.data != null)
            {
                items.Add(item.data);
            }
        }
        return items;
    }

    public List<int> GetDeckItemGidList()
    {
        List<int> items = new List<int>();

        foreach (StorageItem item in slotList)
        {
            if (item.data != null)
            {
                items.Add(item.data.gid);
            }
        }
        return items;    
    }
    public bool PutIntoEmptySlot(DeckItemVO vo)
    {
        StorageItem item = GetEmptySlot();
        if (item == null)
        {
            HDebug.Log("no empty slot for the card\n");
            return false;
        }
        // DragIn on an empty slot raises only the drag-in change, not DragOutHandler.
        item.DragIn(vo);    
               
        return true;
    }

    public bool PutIntoSlot(DeckItemVO vo, StorageItem slot)
    {
        if(slot != null)
        {
            // Ejects any current item without the veto check, then fills the slot if vo is given;
            // a null vo just empties it. The result is true even when slot is null.
            slot.DragOut();
            if(vo != null)
            {
                slot.DragIn(vo);
            }
        }

        return true;
    }

    /// <summary>
    /// Removes the specified DeckItemVO from Storage
    /// </summary>
    /// <param name="deckVO">DeckItemVO to remove from Storage</param>
    /// <returns>true if deckVO was found and removed, false otherwise</returns>
    public bool DragOutItem(DeckItemVO deckVO)
    {
        foreach (StorageItem item in slotList)
        {
            // Matches by reference, and only the first matching slot is emptied.
            if (item.data == deckVO)
            {
                item.DragOut();
                return true;
            }
        }
        return false;
    }

    public void ClearSlots()
    {
        // Clears each slot without drag-out events, then notifies once.
        foreach (StorageItem item in slotList)
        {
            item.Clear();
        }
        OnItemChanged();
    }

    //- Facade -

    public void OnItemChanged()
    {
        OnStorageChanged();
        NotifyUpdate();
    }

    public virtual void OnStorageChanged() { }

    public void OnDragOut(StorageItem slot, DeckItemVO vo)
    {
        if (vo != null && slot != null && DragOutHandler != null)
        {
            // Listeners read the list as [slot, vo], in that order.
            List<object> list = new List<object>();
            list.Add(slot);
            list.Add(vo);
            DragOutHandler(this, new SimpleEventArgs(list));
        }
        OnItemChanged();
    }

    public void OnDragIn(StorageItem slot, DeckItemVO vo)
    {
        OnItemChanged();
    }

    public void OnSwitched(StorageItem slot, StorageItem slot2)
    {
        OnItemChanged();
    }

    //- Forms -

    protected void InitSquads()
    {
        if (template != null)
        {
            if (verticalSpace == -9999)
            {
                verticalSpace = spacing;
            }

            // Slots are added in row-major order, with x as the row and y as the column. With
            // spacing 128 and verticalSpace 128, the slot at row 1, column 2 sits at (256, -128,
            // -1) and has index 1*maxColumns+2 in slotList.
            for (int x = 0; x < maxRows; x++)
            {
                for (int y = 0; y < maxColumns; y++)
                {

                    GameObject child = NGUITools.AddChild(slotRoot, template);

                    Transform child_transform = child.transform;

                    child_transform.localPosition = new Vector3(y * spacing, -x * verticalSpace, -1f);
                    child_transform.localScale = new Vector3(1, 1, 1);

                    StorageItem slot = child.GetComponent<StorageItem>();
                    // Each slot gets its storage here, before any content is set on it.
                    slot.storage = this;
                    slot.transform.localScale = TemplateScale;
                    slotList.Add(slot);
                }
            }
        }

        // Broadcast to slotRoot and all its children even when no template is set, so slotRoot
        // must be assigned.
        slotRoot.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
    }

    protected void NotifyUpdate()
    {
        if (StorageUpdateHandler != null)
        {
            // Listeners get SimpleEventArgs built with null, so no change details are passed.
            StorageUpdateHandler(this, new SimpleEventArgs(null));
        }
    }
}
