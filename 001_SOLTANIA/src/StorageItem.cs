/*
 * One slot of a StorageTable. It holds a DeckItemVO, shows it through a Card created from
 * cardPrefab, and reports drag-ins, drag-outs and swaps to its owning storage. Content enters
 * through SetContent, DragIn or ReplaceData and leaves through DragOut or Clear. Dragging a filled
 * slot creates a physics-backed copy that follows the cursor. Trigger contacts from that copy mark
 * other slots for add or replace, and on release the item swaps with the marked replace slot or is
 * dragged out. The storage field must be set before content is shown, since showItemSellPrice is
 * read from it.
 */
using UnityEngine;

public class StorageItem : UIClicker
{
    public UISlicedSprite winker;
    public DeckItemVO data;
    private Card card;
    public Card cardPrefab;
    public UISlicedSprite border;
    public StorageTable storage;
    public bool isAddSelected;
    public bool isReplaceSelected;

    private Vector3 size;

    private bool bDragging;

    void Awake()
    { 
        card = Instantiate(cardPrefab) as Card;
        card.transform.parent = this.transform;
        card.transform.localPosition = new Vector3(0, 0, -1);
        card.transform.localScale = new Vector3(1, 1, 1);
        if (card.mSize != StampSize.Small)
        {
            card.AssetPoolId = AssetPoolId.SWAP;
        }

        size = NGUIMath.CalculateRelativeWidgetBounds(transform).size;
    }
    private void OnEnable()
    {
        TurnOffHighLight();
    }

    void Start()
    {

    }

    private void SetIcon(DeckItemVO data)
    {
        border.spriteName = BorderSpriteName.normal1;

        if (border != null && data != null)
        {
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(data.borderType);
        }

        card.gameObject.SetActive(data != null);
        card.SetContent(data, null, false, storage.showItemSellPrice);
    }

    private void SwitchIcon(StorageItem other)
    {
        border.spriteName = BorderSpriteName.normal1;

        if (border != null && other != null && other.data != null)
        {
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(other.data.borderType);
        }

        // Reads both slots' current data, so SwitchStorageItem runs it before SwitchData; in the
        // reverse order each slot would redraw its own old card.
        this.SetIcon(other.data);
        other.SetIcon(data);

        other.card.SetContent(data, null, false, storage.showItemSellPrice);
    }

    private void SwitchData(StorageItem other)
    {
        DeckItemVO buffer = other.data;
        other.data = data;
        data = buffer;
    }

    void OnClick()
    {
        if (data != null && bDoubleClick)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
        }
    }
    public override void OnDbClick()
    {
        if (data != null && bDoubleClick)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
        }
    }

    public override void OnDragging()
    {
        base.OnDragging();
        // Only the first OnDragging call of a drag does the setup; OnDragOver resets bDragging for
        // the next drag.
        if (!bDragging)
        {
            bDragging = true;
            if (data != null)
            {
                // Clones the whole slot GameObject; the copy becomes the drag cursor while this
                // slot's card is dimmed to 40% alpha.
                StorageItem mirror = Instantiate(this) as StorageItem;
                mirror.enabled = false;
                mirror.collider.isTrigger = false;
                Vector3 cc = (mirror.collider as BoxCollider).center;
                cc.z = 176;
                (mirror.collider as BoxCollider).center = cc;
                cc = (mirror.collider as BoxCollider).size;
                cc.x = 1;
                cc.y = 1;
                cc.z = 5;
                (mirror.collider as BoxCollider).size = cc;
                // Unity reports trigger contacts only when a Rigidbody is involved; the very large
                // drag keeps gravity from moving the copy noticeably.
                Rigidbody rb = mirror.gameObject.AddComponent<Rigidbody>();
                rb.drag = 1000000;
                rb.isKinematic = false;
                rb.useGravity = true;
                card.SetAlpha(0.4f);

                KbUICursor.SetCursor(mirror.gameObject);

                if (storage != null && storage.DraggingHandler != null)
                {
                    storage.DraggingHandler(this);
                }

                mirror.card.SetContent(data, null, false, false);
                // Destroys only the StorageItem component of the copy, not its GameObject, so the
                // cursor object survives without running slot logic.
                DestroyImmediate(mirror);
            }
        }
    }

    public override void OnDragOver()
    {
        base.OnDragOver();
        bDragging = false;
        KbUICursor.ClearCursor();
        card.SetAlpha(1f);
        if (border != null)
        {
            border.spriteName = BorderSpriteName.normal1;
        }

        // On release, the item swaps with a slot that trigger contact marked for replacing.
        // Otherwise the content is ejected as a player-action drag out, which the storage may
        // veto. Replace marks on all slots are cleared either way.
        StorageItem replaceSlot = storage.GetReplaceSlot();
        if (replaceSlot != null)
        {
            SwitchStorageItem(replaceSlot);
        }
        else
        {
            DragOut(true);
        }
        storage.ResetReplaceSlotState();
    }

    private bool IsOverlap(StorageItem other)
    {
        float xOffset = this.transform.localPosition.x + this.mOffset.x - other.transform.localPosition.x;
        float yOffset = this.transform.localPosition.y + this.mOffset.y - other.transform.localPosition.y;
        return Mathf.Abs(xOffset) < 64f && Mathf.Abs(yOffset) < 64f;
    }

    //高亮
    public void HighLight(int gid = -1)
    {
        if (winker != null)
        {
            // A gid of -1 lights the slot unconditionally; otherwise only a slot whose data has
            // that gid lights. Non-matching slots are left as they were, not switched off.
            if (gid == -1)
            {
                winker.gameObject.SetActive(true);
                winker.enabled = true;
            }
            else if (data != null && data.gid == gid)
            {
                winker.gameObject.SetActive(true);
                winker.enabled = true;
            }
        }
    }

    public void TurnOffHighLight()
    {
        if (winker != null)
        {
            winker.enabled = false;
            winker.gameObject.SetActive(false);
        }
    }

    public void SetContent(DeckItemVO vo, DeckItemVO oldVO = null)
    {
        this.data = vo;
        if (this.card != null)
        {
            // Unlike SetIcon, this passes oldVO and true to the card; click handling flags are
            // also set on every call.
            this.card.SetContent(vo, oldVO, true, storage.showItemSellPrice);
            this.card.gameObject.SetActive(vo != null);
            if (vo != null)
            {
                if (border != null)
                {
                    border.spriteName = BorderSpriteName.getSpriteByBorderType1(vo.borderType);
                }
            }
            else
            {
                if (border != null)
                {
                    border.spriteName = BorderSpriteName.normal1;
                }
            }
        }
        this.bSingleClick = true;
        this.bDoubleClick = true;
    }

    public void DragOut(bool bByPlayerAction = false)
    {
        // Only player-initiated drag outs can be vetoed: if DragOutDetectHandler returns false,
        // the slot is left untouched.
        if (bByPlayerAction && storage.DragOutDetectHandler != null)
        {
            if (!storage.DragOutDetectHandler(this))
            {
                return;
            }
        }

        // The data is saved before SetContent(null) clears it, so the storage's DragOutHandler
        // still receives the removed item.
        DeckItemVO stampedData = data;
        SoundHelper.PlaySFX("UI/Card/Place",1);

        SetContent(null, null);
        storage.OnDragOut(this, stampedData);
    }
    public void DragIn(DeckItemVO vo)
    {
        // An occupied slot is first emptied with a drag out that cannot be vetoed, so listeners
        // see the old item leave before the new one arrives. The storage change notification fires
        // twice in that case.
        if (data != null)
        {
            DragOut(false);
        }
        this.gameObject.SetActive(true);

        SetContent(vo, null);
        storage.OnDragIn(this, vo);
        SoundHelper.PlaySFX("UI/Card/Place",1);
    }

    public void ReplaceData(DeckItemVO vo)
    {
        // Works like DragIn, but the previous data is overwritten without a drag out, so no
        // DragOutHandler event reports it.
        this.gameObject.SetActive(true);

        SetContent(vo, null);
        storage.OnDragIn(this, vo);
        SoundHelper.PlaySFX("UI/Card/Place",1);
    }

    public void Clear()
    {
        if (border != null)
        {
            border.spriteName = BorderSpriteName.normal1;
        }
        // Does not notify the storage; ClearSlots sends one change notification after clearing
        // every slot.
        SetContent(null);
    }

    private void SwitchStorageItem(StorageItem other)
    {
        SoundHelper.PlaySFX("UI/Card/Place",1);
        this.SwitchIcon(other);
        this.SwitchData(other);

        storage.OnSwitched(this, other);
    }

    private void OnChanged()
    {
        if (storage != null)
        {
            storage.OnItemChanged();
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // A contact with a UICardPageItem marks the slot for adding; any other collider, such as a
        // dragged slot copy, marks it for replacing.
        if (!storage.checkItemCollider)
        {
            return;
        }

        if (collision.GetComponent<UICardPageItem>() != null)
        {
            this.SetAddSelectedState(true);
            return;
        }

        this.SetReplaceSelectedState(true);
    }

    void OnTriggerExit(Collider collision)
    {
        if (!storage.checkItemCollider)
        {
            return;
        }

        if (collision.GetComponent<UICardPageItem>() != null)
        {
            this.SetAddSelectedState(false);
            return;
        }

        this.SetReplaceSelectedState(false);
    }
    
    public void SetReplaceSelectedState(bool Selected)
    {
        // isReplaceSelected is set only when winker exists, so GetReplaceSlot can never find a
        // slot without one.
        if (winker != null)
        {
            winker.gameObject.SetActive(Selected);
            winker.enabled = Selected;
            isReplaceSelected = Selected;
        }
    }

    public void SetAddSelectedState(bool Selected)
    {
        if (Selected)
        {
            if (winker != null)
            {
                // In the FTE screen only an empty slot accepts the add mark, and an occupied one
                // is unmarked and unlit. Outside the FTE screen, any slot with a winker is marked.
                if(FTEMediator.bIsInFTEScreen)
                {
                    if(data == null)
                    {
                        isAddSelected = Selected;
                        winker.enabled = true;
                        
                        winker.gameObject.SetActive(true);
                    }
                    else
                    {
                        isAddSelected = false;
                        TurnOffHighLight();
                    }
                }
                else 
                {
                    isAddSelected = Selected;
                    winker.enabled = true;
                    winker.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Clearing always resets the flag, even when there is no winker.
            TurnOffHighLight();
            isAddSelected = Selected;
        }
    }

}
