/*
 * Lays out a horizontal strip of cards inside a draggable panel so that the card under the scroll
 * position grows up to maxScale, then snaps the panel to the focused card after release.
 * ItemsAutoLayout turns the panel's offset from its start into a left index and a remainder, and
 * shares the enlargement between that card and the next. While the panel is pressed FixedUpdate
 * only relays out; afterwards it eases toward the focused card and raises snapHandler once
 * movement stops. Crossing half-enlargement raises focusingHandler.
 */
using System;
using UnityEngine;

public class UICardGrid : UICardGridBase
{
    public event EventHandler<SimpleEventArgs> focusingHandler;
    public event EventHandler<SimpleEventArgs> snapHandler;

    public float maxScale = 2.0f;
    float slope;
    int mFocusingIndex;
    bool bIndenting;
    float mLastPosX;
    int leftIndex;
    private float defaultZ = -1;

    #region Unity Functions
    void OnEnable()
    {
        repositionNow = true;
    }

    void Start()
    {
        // Scale change per unit of scroll, so that moving one cellWidth shifts a card fully
        // between 1 and maxScale. With maxScale 2 and cellWidth 95 it is about 0.0105; cellWidth
        // must be non-zero.
        slope = (maxScale - 1.0f) / cellWidth;
    }

    void FixedUpdate()
    {
        if (dragPanel.isPressDown)
        {
            bIndenting = true;
            ItemsAutoLayout();
        }
        else
        {
            float offset = GetFocusOffset(mFocusingIndex);
            // Moves the panel by a tenth of the remaining distance each step, e.g. 100, then 90,
            // then 81, and stops once within 1 unit.
            if (Mathf.Abs(offset) > 1f)
            {
                dragPanel.MoveRelative(new Vector3(-offset * 0.1f, 0, 0));
                ItemsAutoLayout();
            }

            if (bIndenting)
            {
                // mLastPosX still holds the previous step's position here, so a change below 0.001
                // means the snap has ended.
                if (Mathf.Abs(dragPanel.transform.localPosition.x - mLastPosX) < 0.001f)
                {
                    bIndenting = false;

                    if (snapHandler != null)
                        snapHandler(this, null);
                }
            }
        }

        mLastPosX = dragPanel.transform.localPosition.x;
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            _repositionAllX();
            ItemsAutoLayout();
            repositionNow = false;
        }
    }
    #endregion

    /// <summary>
    /// Distance the panel must still travel to centre card idx; it is zero when the panel sits
    /// idx*cellWidth left of its start. An idx of -1 picks the first card when the panel is right
    /// of its start and the last card otherwise.
    /// </summary>
    float GetFocusOffset(int idx)
    {
        float localPosXOffset = dragPanel.transform.localPosition.x - initPosition.x;

        if (idx == -1)
        {
            idx = (localPosXOffset > 0) ? 0 : (goList.Count - 1);
        }

        return idx * cellWidth + localPosXOffset;
    }

    void ItemsAutoLayout()
    {
        float offset = initPosition.x - dragPanel.transform.localPosition.x;
        float leftOffset = Mathf.Abs(offset % cellWidth);

        leftIndex = (int)(offset / cellWidth);
        // With cellWidth 95, an offset of 190 gives leftIndex 2 and remainder 0, so card 2 is at
        // maxScale. An offset of -30 gives leftIndex -1 and remainder 65. An offset of 0 gives
        // leftIndex -1 and remainder 95, which fully enlarges card 0 as the right-hand item.
        if (offset < float.Epsilon)
        {
            leftIndex = (int)(offset / cellWidth) - 1;
            leftOffset = (offset % cellWidth) + cellWidth;
        }

        //优化，至少保证非焦点位置附近的 6*2 个元素是activated 的
        int minIndex = Mathf.Max(leftIndex - 6, 0);
        int maxIndex = Mathf.Min(leftIndex + 6, goList.Count);

        for (int i = 0; i < goList.Count; i++)
        {
            Transform t = goList[i].transform;
            if (i < minIndex || i > maxIndex)
            {
                t.gameObject.SetActive(false);
                continue;
            }
            t.gameObject.SetActive( true);

            float originX = paddingPixar;
            // Cards after leftIndex are pushed right by maxScale-1 cells to leave room for the
            // enlarged pair.
            originX += (i <= leftIndex) ? (i * cellWidth) : ((i - 1 + maxScale) * cellWidth);

            if (leftIndex == i)
            {
                ZoomLeftItem(t, leftOffset, originX);
            }
            else if (leftIndex + 1 == i)
            {
                ZoomRightItem(t, leftOffset, originX);
            }
            else
            {
                t.localPosition = new Vector3(originX, 0, defaultZ);
                t.localScale = new Vector3(1f, 1f, 1f);
            }

            CheckFocusingEvent(t.gameObject, i);
        }
    }

    /// <summary>
    /// The left card shrinks as the remainder grows, while ZoomRightItem grows the right card by
    /// the same amount. Their scales therefore always sum to maxScale+1 and the pair's width stays
    /// constant; with maxScale 2 and half a cell of remainder, both are 1.5.
    /// </summary>
    private void ZoomLeftItem(Transform t, float offset, float originX)
    {
        float scale = maxScale - slope * offset;
        float posX = originX + 0.5f * (scale - 1f) * cellWidth;

        t.localScale = new Vector3(scale, scale, 1f);
        t.localPosition = new Vector3(posX, 0f, defaultZ);
    }

    private void ZoomRightItem(Transform t, float offset, float originX)
    {
        float scale = 1 + slope * offset;
        float posX = originX - 0.5f * (scale - 1f) * cellWidth;

        t.localScale = new Vector3(scale, scale, 1f);
        t.localPosition = new Vector3(posX, 0f, defaultZ);
    }

    #region Grid Item Operation
    /// <summary>
    /// Places every card in a row at unit scale and hides them all; ItemsAutoLayout must run
    /// afterwards to reactivate and zoom the visible ones, as LateUpdate does.
    /// </summary>
    private void _repositionAllX()
    {
        float ahead = 0;

        if (paddingAhead != null)
        {
            paddingAhead.transform.localPosition = new Vector3(0, 0, defaultZ);
            ahead += paddingPixar;
        }

        for (int i = 0; i < goList.Count; i++)
        {
            goList[i].transform.localPosition = new Vector3(ahead, 0, defaultZ);
            goList[i].transform.localScale = new Vector3(1f, 1f, 1f);
            ahead += (i == leftIndex ? cellWidth * maxScale : cellWidth);
            goList[i].SetActive(false);
        }

        if (paddingTail != null)
        {
            ahead += paddingPixar;
            paddingTail.transform.localPosition = new Vector3(ahead, 0, defaultZ);
        }
    }

    /// <summary>
    /// Moves the panel straight to the focusing position and leaves the relayout to the next
    /// LateUpdate; out-of-range indices are ignored.
    /// </summary>
    public void FocusOnIndex(int index)
    {
        if (index < 0 || index >= goList.Count) return;

        float offset = index * cellWidth + (dragPanel.transform.localPosition.x - initPosition.x);
        dragPanel.MoveRelative(new Vector3(-offset, 0, 0));

        repositionNow = true;
    }

    private void CheckFocusingEvent(GameObject go, int idx)
    {
        // A card counts as focused once its x scale passes midway between 1 and maxScale (1.5 for
        // maxScale 2). The event fires only when the focused index changes.
        bool bFocused = go.transform.localScale.x > (1 + maxScale) * 0.5f;

        if (bFocused && mFocusingIndex != idx)
        {
            mFocusingIndex = idx;

            if (focusingHandler != null)
                focusingHandler(this, new SimpleEventArgs(go));
        }
    }
    #endregion
}
