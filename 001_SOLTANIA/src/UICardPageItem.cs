/*
 * Lets a card in a paged card view be dragged, clicked and marked. The first drag step after a
 * release picks a direction from mOffset. A mostly horizontal drag dims the card and carries a
 * copy of it as the cursor, and on drop cardPage.dropHandler decides whether to delete, replace,
 * add, mark or show an error. A mostly vertical drag moves target within a y range and, on
 * release, flips or re-aligns the page. isChangePage records which kind of drag began, and
 * OnDragOver routes the release by it. IsMarked and RefreshSymbols keep the mark, lock and party
 * visuals in step with the bound data.
 */
using System;
using UnityEngine;

public class UICardPageItem : UIClicker
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public Transform target;
    public float scrollWheelFactor;
    private Plane mPlane;
    private Vector3 mLastPos;
    public UIPanel mPanel;
    private bool mPressed;
    public float mScroll;
    private Bounds mBounds;
    /// <summary>
    /// Static and shared by all items: the vertical drag refuses any step that would put target's
    /// local y outside this range, 100 to 1500 by default.
    /// </summary>
    public static float minLocalPosY = 100;
    public static float maxLocalPosY = 1500;
    /// <summary>
    /// Copy of this card shown under the cursor during a horizontal drag; it is kept for reuse and
    /// destroyed in OnDisable.
    /// </summary>
    private UICardPageItem CursorItem;

    /// <summary>
    /// Per-axis factor applied to each drag step in target's local space; a 0 component blocks
    /// movement along that axis.
    /// </summary>
    public Vector3 scale = Vector3.one;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public float momentumAmount = 35f;
    private Vector3 mMomentum = Vector3.zero;
    protected UICardPageItemVO data = null;
    public UICardPage cardPage;
    public bool canDragY = true;
    private int pageIndex;
    private PageEventHandlerResult result;
    /// <summary>
    /// True while the current drag is vertical; set in FirstDragY and cleared by FirstDragX and at
    /// release.
    /// </summary>
    private bool isChangePage;
    public Card card;
    public GameObject markButton;
    public UISprite markButtonSprite;
    public UITexture cardSprite;
    public System.Action<UICardPageItemVO, UICheckbox> listenerMarkHandler;
    public UISprite lockSymbolSprite;
    public UILabel lockSymbolLabel;
    public UISprite partySymbolSprite;
    public UILabel partySymbolLabel;
    private bool enablePartySymbol = true;

    private void FindPanel()
    {
        mPanel = (target != null) ? UIPanel.Find(target.transform, false) : null;
    }

    /// <summary>
    /// Static, so one flag is shared by every item: only the first OnDragging call after a release
    /// picks the drag direction.
    /// </summary>
    static bool firstPressed = true;
    /// <summary>
    /// Starts a vertical drag when both the page and this item allow it. It tells cardPage,
    /// measures target's widget bounds relative to the panel, resets momentum and scroll, and turns
    /// off any SpringPosition on target so it does not pull against the drag. It also builds a
    /// plane facing the panel (or the camera) through the touched point for later raycasts.
    /// </summary>
    void FirstDragY()
    {
        if (!cardPage.canDragY || !canDragY )
        {
            return;
        }
        if (enabled && NGUITools.GetActive(gameObject) && target != null)
        {
            cardPage.OnDragStart();
            isChangePage = true;
            if (mPanel == null)
            {
                FindPanel();
            }
            mBounds = NGUIMath.CalculateRelativeWidgetBounds(mPanel.cachedTransform, target);
            mMomentum = Vector3.zero;
            mScroll = 0f;
            SpringPosition component = target.GetComponent<SpringPosition>();
            if (component != null)
            {
                component.enabled = false;
            }
            this.mLastPos = UICamera.lastHit.point;
            Transform viewport = UICamera.currentCamera.transform;
            this.mPlane = new Plane(((mPanel != null) ? mPanel.cachedTransform.rotation : viewport.rotation) * Vector3.back, this.mLastPos);
        }
    }
    void OnDragingY()
    {
        if (cardPage == null || !cardPage.canDragY)
            return;

        if (!isChangePage)
            return;

        if (enabled && NGUITools.GetActive(gameObject) && target != null)
        {
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
            Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
            float f = 0f;
            if (this.mPlane.Raycast(ray, out f))
            {
                Vector3 vector = ray.GetPoint(f);
                // World-space step since the last accepted point; when non-zero it is scaled per
                // axis in target's local frame.
                Vector3 a = vector - mLastPos;
                if (a.x != 0f || a.y != 0f)
                {
                    a = target.InverseTransformDirection(a);
                    a.Scale(scale);
                    a = target.TransformDirection(a);
                }
                if (dragEffect != DragEffect.None)
                {
                    // Adds 0.67 of a*0.01*momentumAmount to the running momentum; with the default
                    // 35, a step of 10 units adds about 2.35.
                    mMomentum = Vector3.Lerp(mMomentum, mMomentum + (a * 0.01f) * momentumAmount, 0.67f);
                }
                Vector3 desiredPos = target.position + a;
                // A temporary object under target's parent converts the proposed world position
                // into the parent's local space so the y range can be tested. A rejected step
                // leaves target and mLastPos unchanged, so the next step is measured from the last
                // accepted point.
                GameObject go = new GameObject();
                go.transform.parent = target.parent;
                go.transform.position = desiredPos;
                if (go.transform.localPosition.y > maxLocalPosY ||go.transform.localPosition.y < minLocalPosY)
                {
                    GameObject.Destroy(go);
                    return;
                }
                GameObject.Destroy(go);
                mLastPos = vector;
                Vector3 vector2 = target.localPosition;
                target.position += a;
                // Shifts the cached bounds by the same local movement as target.
                mBounds.center = mBounds.center + (target.localPosition - vector2);
                // Clamps target to the panel here only when springing is off and the panel clips,
                // and drops momentum when it did clamp.
                if (dragEffect != DragEffect.MomentumAndSpring && mPanel.clipping != UIDrawCall.Clipping.None && mPanel.ConstrainTargetToBounds(target, ref mBounds, true))
                {
                    mMomentum = Vector3.zero;
                    mScroll = 0f;
                }
            }
        }
    }

    void DropDragY()
    {
        if (!cardPage.canDragY )
        {
            return;
        }

        // A release is handled only for a clipped panel in MomentumAndSpring mode; otherwise
        // nothing is reported to cardPage.
        if (mPanel.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring)
        {
             
            cardPage.OnDragStop();

            Vector2 v = GetDraggingMomentum();
            float mag = v.sqrMagnitude; 
            // Compares squared momentum with 10000, i.e. a length over 100. For example (0, 120)
            // gives 14400 and turns the page, by +1 when mOffset.y is positive and -1 otherwise;
            // slower releases re-align the current page.
            if (mag > 10000 )
            {
                if (mOffset.y > 0)
                {
                    cardPage.ChangeCurPage(1);
                }
                else
                {
                    cardPage.ChangeCurPage(-1);
                }
            }
            else
            {
                cardPage.AdjustPage();
            }
        }
    }

    void OnDisable()
    {
        if (CursorItem != null)
            DestroyObject(CursorItem.gameObject);
        CursorItem = null;
    }

    void FirstDragX()
    {
        if (cardPage == null)
            return;
        // Marks the drag as horizontal so that OnDragingY ignores it.
        isChangePage = false;
        // Marked items and items without data cannot be dragged sideways.
        if (cardPage.CanDragX() && !IsMarked && data != null)
        {
            if (CursorItem == null)
            { 
                // Instantiating the component clones the whole card object and returns the copy's
                // UICardPageItem.
                CursorItem = Instantiate(this) as UICardPageItem;
            }
            // The copy's box collider is made solid with size 1x1x5 and its centre moved to z 176.
            // A gravity-driven Rigidbody with very high drag is then added before KbUICursor takes
            // the copy.
            CursorItem.collider.isTrigger = false;
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(transform);
            Vector3 size = bound.size;
            Vector3 offset = (CursorItem.collider as BoxCollider).center;
            offset.z = 176;
            (CursorItem.collider as BoxCollider).center = offset;
            offset = (CursorItem.collider as BoxCollider).size;
            offset.x = 1;
            offset.y = 1;
            offset.z = 5;
            (CursorItem.collider as BoxCollider).size = offset;
            Rigidbody rigidbody = CursorItem.gameObject.AddComponent<Rigidbody>();
            rigidbody.drag = 1000000f;
            rigidbody.isKinematic = false;
            rigidbody.useGravity = true;
            KbUICursor.SetCursor(CursorItem.gameObject);
            CursorItem.SetContent(data);

            // The original stays in place at 40% opacity until DropDragX restores it.
            card.SetAlpha(.4f);

            if (cardPage.dragStartHandler != null)
            {
                result = cardPage.dragStartHandler(this);
                PageEventHandlerResultId id = result.errorId;
            }
        }
    }

    void DropDragX()
    {
        if (cardPage == null)
            return;

        if (cardPage.CanDragX() && !IsMarked && data != null)
        {
            
            KbUICursor.ClearCursor();
            card.SetAlpha(1f);

            if (cardPage.dropHandler!=null)
            {
                result = cardPage.dropHandler(this);
                // Defaults to the current page. DELETE may replace it with an int from
                // result.arguments, and ADD inserts at it.
                int itemIndex = cardPage.GetCurPage();
                switch (result.errorId)
                {
                    case PageEventHandlerResultId.DELETE:
                        if (result.arguments!=null)
                            itemIndex = (int)result.arguments.data;
                        cardPage.DeleteItem(data,itemIndex);
                        break;
                    case PageEventHandlerResultId.REPLACE:
                        cardPage.ReplaceItem(data, new UICardPageItemVO(result.arguments.data as DeckItemVO));
                        break;
                    case PageEventHandlerResultId.ERROR:
                        // arguments.data must be a boxed int naming an ECardPageErrorType; the
                        // matching message is shown through a showConfirmation notification.
                        ECardPageErrorType errorType = (ECardPageErrorType)(int)result.arguments.data;
                        ConfirmationVO vo = new ConfirmationVO(UICardPage.GetErrorStr(errorType), "Tip",
                                                             1, null, false);
                        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                        break;
                    case PageEventHandlerResultId.ADD:
                        if (result.arguments != null)
                            cardPage.AddItem(new UICardPageItemVO(result.arguments.data as DeckItemVO),itemIndex);
                        break;
                    case PageEventHandlerResultId.MARK:
                        bool isMark = (bool)result.arguments.data;
                        Mark(isMark);
                        break;
                    default:
                        break;
                }
            }
        } 
    }

    public void initClickEventListener()
    {
        // Shows the mark button with its collider and sprite disabled, so that collider takes no
        // clicks and that sprite does not draw.
        markButton.SetActive(true);
        markButton.GetComponent<BoxCollider>().enabled = false;
        markButtonSprite.GetComponent<UISprite>().enabled =false;
    }

    public void clearAllMark()
    { 
    }


    public override void OnDragging()
    {
        // A larger horizontal than vertical offset starts the sideways drag; ties and vertical
        // offsets start the page drag.
        if( firstPressed == true )
        {
            firstPressed = false;
            if( Mathf.Abs(mOffset.x) > Mathf.Abs(mOffset.y) )
            {
                FirstDragX();
            }
            else
            {
                FirstDragY();
            }
        }

       
        // Called on every step, but does nothing unless FirstDragY began this drag.
        OnDragingY();
    }

    public override void OnDragOver()
    {
        // Re-arms direction selection for the next drag before routing the release.
        firstPressed = true;
        if (isChangePage)
        {
            DropDragY();
        }
        else 
        { 
            DropDragX();
        }

        isChangePage = false;
    }

    void OnClick()
    {
        // Only the SHOWINFO and GALLARY results open the card browser, each with the card's
        // DeckItemVO; other results are logged.
        if (cardPage!=null && cardPage.clickHandler != null && data!=null)
        {
            result = cardPage.clickHandler(this);
            switch (result.errorId)
            {
                case PageEventHandlerResultId.SHOWINFO:
                    ApplicationFacade.Instance.SendNotification("showCardBrowser", GetInnerData());
                    break;
                case PageEventHandlerResultId.GALLARY:
                    ApplicationFacade.Instance.SendNotification("showCardBrowserfromGallery", GetInnerData());
                    break;
                default:
                    HDebug.Log("card is click " + result.errorId);
                    break;
            }
        }
    }

    /// <summary>
    /// Changes the mark only while the page shows mark buttons. When this item triggers it and a
    /// markCardHandler is set, that handler must answer MARK for the change to apply; otherwise the
    /// change applies directly. Every applied change is reported to cardPage.markCardNatification.
    /// </summary>
    public void Mark(bool bDesiredMark, bool bTriggeredByMyself = true)
    {
        if (cardPage.isShowMarkButton == true)
        {
            bool bSetMark = true;

            if (bTriggeredByMyself == true && cardPage.markCardHandler != null)
            {
                bSetMark = (cardPage.markCardHandler(this, bDesiredMark).errorId == PageEventHandlerResultId.MARK);
            }

            if (bSetMark == true)
            {
                IsMarked = bDesiredMark;

                if (cardPage.markCardNatification != null)
                {
                    cardPage.markCardNatification(this, IsMarked);
                }
            }
        }
    }

    /// <summary>
    /// First toggles the mark through Mark. When the page enables click and drag, the mark is then
    /// set to bMark directly, the mark button is shown or hidden to match, and listenerMarkHandler
    /// is called with this item's checkbox. The page's focused item becomes this data when marked,
    /// and is cleared on unmark only if it is this data.
    /// </summary>
    public void DealMarkEvent(bool bMark)
    {
        Mark(!IsMarked);

        if (cardPage.enableClickAndDrag)
        {
            IsMarked = bMark;
            if (bMark)
            {
                markButton.SetActive(true);
            }
            else
            {
                markButton.SetActive(false);
            }

            if (listenerMarkHandler != null)
            {
                listenerMarkHandler(data, gameObject.GetComponent<UICheckbox>());
            }

            if (bMark)
            {
                cardPage.currentFocusPageItem = GetData();
            }
            else
            {
                if (cardPage.currentFocusPageItem == data)
                {
                    cardPage.currentFocusPageItem = null;
                }
            }
        }
    }
    
    #region Handle Data

    /// <summary>
    /// Returns null when no data is bound.
    /// </summary>
    public DeckItemVO GetInnerData()
    {
        if (data != null)
        {
            return data.data;
        }
        return null;
    }

    public UICardPageItemVO GetData()
    {
        return data;
    }

    /// <summary>
    /// dataVo must not be null, since its mark state is read. Passing needSetCard false keeps the
    /// card visuals and only rebinds the data, mark state and symbols.
    /// </summary>
    public virtual void SetContent(UICardPageItemVO dataVo, bool needSetCard = true)
    {
        data = dataVo;
        if (needSetCard)
        {
            card.SetContent(GetInnerData(), null, false, false);
        }
        IsMarked = dataVo.isMarked;

        RefreshSymbols();
    }

    /// <summary>
    /// Reads false when no data is bound. Setting stores the flag in the data when present, shows
    /// the mark sprite and greys the card texture when marked; the texture is changed only when a
    /// mark sprite is assigned.
    /// </summary>
    public virtual bool IsMarked
    {
        get
        {
            if (data == null) return false;
            return data.isMarked;
        }

        set
        {
            if (data != null)
                data.isMarked = value;
            if (markButtonSprite != null)
            {
                markButtonSprite.enabled = value;
                if (cardSprite != null)
                {
                    cardSprite.color = value ? Color.gray : Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Hides all four symbol widgets, then shows at most one pair while
    /// CardBrowserMediator.canToogleLockCard is set. The lock pair shows for a locked card;
    /// otherwise the party pair shows if party symbols are enabled and the card is in a party.
    /// </summary>
    public void RefreshSymbols()
    {
        if (lockSymbolSprite != null)
        {
            lockSymbolSprite.enabled = false;
        }
        if (lockSymbolLabel != null)
        {
            lockSymbolLabel.enabled = false;
        }
        if (partySymbolSprite != null)
        {
            partySymbolSprite.enabled = false;
        }
        if (partySymbolLabel != null)
        {
            partySymbolLabel.enabled = false;
        }
        if (!CardBrowserMediator.canToogleLockCard)
        {
            return;
        }
        if (IsItemLocked())
        {
            if (lockSymbolSprite != null)
            {
                lockSymbolSprite.enabled = true;
            }
            if (lockSymbolLabel != null)
            {
                lockSymbolLabel.enabled = true;
            }
        }
        else if(enablePartySymbol&&IsItemInParty())
        {
            if (partySymbolSprite != null)
            {
                partySymbolSprite.enabled = true;
            }
            if (partySymbolLabel != null)
            {
                partySymbolLabel.enabled = true;
            }
        }
    }

    private bool IsItemLocked()
    {
        DeckItemVO itemVO = GetInnerData();
        if (itemVO != null && itemVO.IsLocked)
        {
            return true;
        }
        return false;
    }

    private bool IsItemInParty()
    {
        DeckItemVO itemVO = GetInnerData();
        if (itemVO != null && itemVO.IsParted )
        {
            return true;
        }
        return false;
    }

    public void setEnablePartySymbol(bool value)
    {
        enablePartySymbol = value;
    }

    public void SetPageIndex(int index)
    {
        pageIndex = index;
    }

    public int GetPageIndex()
    {
        return pageIndex;
    }

    #endregion
}
