/*
 * While a press is held, raises updateHandler at once with count 0, then once every CheckDuration
 * seconds with counts 1, 2, 3 and so on.
 */
using UnityEngine;
using System;

public class UILongPresser : MonoBehaviour {

    private float mDelta = 0f;
    private bool isTouchOver = true;
    private int nCount = 0;
    public float CheckDuration = 0.1f;

    public event EventHandler<SimpleEventArgs> updateHandler;

    void Update () {
        if (isTouchOver) return;

        mDelta += Time.deltaTime;
        if (mDelta > CheckDuration) {
            // Subtracting instead of resetting keeps the leftover time, so beats stay on the
            // CheckDuration grid.
            mDelta -= CheckDuration;
            nCount = nCount + 1;
            OnBeat();
        }
    }

    void OnPress(bool isPressed) {
        isTouchOver = !isPressed;
        if(isPressed) {
            mDelta = 0f;
            nCount = 0;
            OnBeat();
        }
    }

    public void OnBeat() {
        if(updateHandler != null) {
            updateHandler(this, new SimpleEventArgs(nCount));
        }
    }
}
