/*
 * Turns the press and drag messages a UI object receives into higher-level gestures: single click,
 * double click, long press start and end, dragging and drag end. Each gesture is raised through an
 * event and an overridable virtual method. OnPress opens a detection window and resets the shared
 * counters, and OnDrag adds up the drag offset. While the window is open, Update counts frames
 * and, on release, reports one gesture, checked in the order drag, long press, double click,
 * single click. Frame counts are turned into milliseconds through FPSDisplay.currentFps.
 */
using UnityEngine;
using System;
public class UIClicker : MonoBehaviour {

    protected Vector2 mOffset;
    protected Vector2 mLastDelta;
    /// <summary>
    /// The last drag delta divided by that frame's Time.deltaTime, which gives a per-second speed;
    /// e.g. a delta of (10, 0) over 0.02 s stores (500, 0).
    /// </summary>
    protected Vector2 mDraggingMomentumInSecond;

    public bool bSingleClick = true;
    public bool bDoubleClick = true;
    private bool isDetecting = false;
    
    /// <summary>
    /// Distance mOffset must exceed on either axis before a press becomes a drag; e.g. three deltas
    /// of (8, 0) add up to 24 and start dragging on the third.
    /// </summary>
    private int vergeXY = 20;   //last threshold
    /// <summary>
    /// Frames counted by Update since the first press of the current detection window; only a press
    /// that opens a new window resets it.
    /// </summary>
    private int nDectecting = 0;

    private int clickTimeoutMs = 400;
    /// <summary>
    /// Presses inside the current window; a second press before the click timeout turns the gesture
    /// into a double click.
    /// </summary>
    private int nPress = 0;
    private bool isTouchOver = true;

    private int longPressTime = 500;
    private bool isLongPressed = false;

    private bool isDragging = false;

    public event EventHandler<SimpleEventArgs> singleClickHandler;
    public event EventHandler<SimpleEventArgs> doubleClickHandler;
    public event EventHandler<SimpleEventArgs> longPressStartHandler;
    public event EventHandler<SimpleEventArgs> longPressOverHandler;
    public event EventHandler<SimpleEventArgs> draggingHandler;
    public event EventHandler<SimpleEventArgs> dragOverHandler;


    void Update () {
        if (!isDetecting) {
            return;
        }
        nDectecting++;

        // On release detection closes and at most one gesture is reported. If none applies yet
        // (one press, timeout not reached, clicks enabled), detection reopens so that a second
        // press can still count toward a double click.
        if(isTouchOver) {
            isDetecting = false;
            if(isDragging) {
                OnDragOver();
            }
            else if (isLongPressed) {
                OnLongPressOver();
            }
            else if (nPress > 1) {
                OnDbClick();
            } else if(isClickTimeout()) {
                OnSingleClick();
            }else if(!bSingleClick && !bDoubleClick && singleClickHandler != null) {
                OnClick();
            }else {
                isDetecting = true;
            }
        }else {
            // While the press is held, a long press can start only once, and not while dragging or
            // after a second press.
            if(isDragging || nPress > 1 || isLongPressed) {

            }else if(CheckLongPress()) {
                isLongPressed = true;
                OnLongPressed();
            }
        }
    }

    private void OnPress (bool isPressed) {
        isTouchOver = !isPressed;
        // A press inside an open window only adds to nPress and keeps the frame count and offsets,
        // so the timeout spans both presses.
        if(isPressed) {
            if(isDetecting) {
                nPress++;
            } else {
                nPress = 1;
                mOffset.x = 0; mOffset.y = 0;
                mLastDelta.x = 0; mLastDelta.y = 0;
                nDectecting = 0;
                isDetecting = true;
                isLongPressed = false;
                isDragging = false;
            }
        }
    }

    void OnDrag(Vector2 delta) {
        mOffset += delta;
        mLastDelta = delta;
        CalcDraggingMomentum(delta);
        // Once the drag threshold is crossed, an active long press is ended here, so the release
        // reports drag over instead.
        if (CheckDrag()) {
            OnDragging();

            if (isLongPressed) {
                OnLongPressOver();
                isLongPressed = false;
            }
        }
    }

    protected void CalcDraggingMomentum(Vector2 draggingDistance)
    {
        mDraggingMomentumInSecond = draggingDistance / Time.deltaTime;
    }

    public bool IsFastDraggingMomentum()
    {
        var speed2 = GetDraggingMomentum();
        var mag = speed2.sqrMagnitude;
        // Compares the squared speed with a squared threshold, which avoids taking a square root.
        return mag > 2440625f;
    }

    public Vector2 GetDraggingMomentum()
    {
        return mDraggingMomentumInSecond;
    }

    /// <summary>
    /// isDragging latches: once set it stays true, even if the offset falls back under the
    /// threshold, until a new press resets it.
    /// </summary>
    bool CheckDrag () {
        if(!isDragging) {
            isDragging = Mathf.Abs(mOffset.x) > vergeXY || Mathf.Abs(mOffset.y) > vergeXY;
        }
        return isDragging;
    }

    bool isClickTimeout () {
        // Whole milliseconds per frame. At 60 fps this is 16, so the 400 ms timeout becomes 400 /
        // 16 = 25 frames counted from the first press.
        int fps_in_ms = 1000 / FPSDisplay.currentFps;
        return nDectecting > clickTimeoutMs / fps_in_ms;
    }

    bool CheckLongPress () {
        // Same conversion: at 60 fps, 500 / 16 = 31 frames, so the long press starts on the 32nd
        // frame of holding.
        int fps_in_ms = 1000 / FPSDisplay.currentFps;
        return nDectecting > longPressTime / fps_in_ms;
    }

    public virtual void OnDragging () {
        if (draggingHandler != null) {
            draggingHandler(this, new SimpleEventArgs(mOffset));
        }
    }

    public virtual void OnDragOver () {
        if (dragOverHandler != null) {
            dragOverHandler(this, new SimpleEventArgs(mOffset));
        }
    }

    public virtual void OnDbClick () {
        if(doubleClickHandler != null && bDoubleClick) {
            doubleClickHandler(this, new SimpleEventArgs(null));
        }
    }

    private void OnClick () {
        if(!bSingleClick && singleClickHandler != null) {
            singleClickHandler(this, new SimpleEventArgs(this));
        }
    }

    public virtual void OnSingleClick () {
        if (singleClickHandler != null && bSingleClick) {
            singleClickHandler(this, new SimpleEventArgs(this));
        }
    }

    public virtual void OnLongPressed () {
        HDebug.Log("long pressed begin\n");
        if (longPressStartHandler != null) {
            longPressStartHandler(this, new SimpleEventArgs(null));
        }
    }

    public virtual void OnLongPressOver () {
        HDebug.Log("long pressed over\n");
        if (longPressOverHandler != null) {
            longPressOverHandler (this, new SimpleEventArgs(null));
        }
    }

    //更加精细的碰撞检测，如果正在拖拽的话，还需要对拖拽中的本体做检测，而不是等待drag over
    public bool IsIntersects (Bounds boundsInWorldCoord) {
        var bc = gameObject.GetComponent<BoxCollider>();
        if (bc == null) {
            return false;
        }

        // While dragging, the test runs in screen space. This collider's bounds are projected by
        // the UI camera, moved by the accumulated drag offset and flattened to z = 0, and the
        // given bounds are projected and flattened the same way. Without a UI camera the result is
        // no hit. Bounds is a struct, so the caller's value is unchanged.
        if (isDragging) {
            var uiCam = UICamera.currentCamera;
            if (uiCam == null) {
                return false;
            }

            var p1 = uiCam.WorldToScreenPoint(bc.bounds.min);
            var p2 = uiCam.WorldToScreenPoint(bc.bounds.max);
            var bounds2 = new Bounds();
            Vector3 translation = new Vector3(mOffset.x, mOffset.y, 0);

            p1 += translation;
            p2 += translation;

            p1.Set(p1.x, p1.y, 0);
            p2.Set(p2.x, p2.y, 0);

            bounds2.SetMinMax(p1, p2);

            p1 = uiCam.WorldToScreenPoint(boundsInWorldCoord.min);
            p2 = uiCam.WorldToScreenPoint(boundsInWorldCoord.max);

            p1.Set(p1.x, p1.y, 0);
            p2.Set(p2.x, p2.y, 0);

            boundsInWorldCoord.SetMinMax(p1, p2);

            return bounds2.Intersects(boundsInWorldCoord); 
        }else {
            // When not dragging, the test is a plain world-space overlap of the collider bounds.
            return bc.bounds.Intersects(boundsInWorldCoord);
        }
    }
}
