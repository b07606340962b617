/*
 * Shows event-center entries as a looping horizontal carousel. SetContent rebuilds two identical
 * icon rows, one per grid, and starts a real-time timer when there are at least two entries. Every
 * sumTime seconds, UpdateAnimTimer slides both rows one itemWidth step through their tweens. The
 * rows are n steps apart, so one scrolls in while the other scrolls out, and each row jumps back
 * to the right after leaving on the left.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class EventCenterButton : MonoBehaviour
{
    public EventCenterIcon iconPrefab;
    public UIGrid grid;
    public UIGrid grid2;

    private EventCenterVO eventsVo = null;
    public TweenPosition tp1;
    public TweenPosition tp2;
    private float curPos1;
    private float itemWidth =-302f;
    private float ItemHeight = 82f;
    private float curPos2 = 302f;
    private float startPos1;
    private float startPos2 = 302f;
    private float startTime = -1;
    private float sumTime = 5;
    private float showTime = -1;
    private bool beginCounting;
    private float updateTime;
    private int num = 1;
    private int num1 = 1;
    private int sumNum = 0;
    private int sumNum1 = 0;
    private bool stop1 = true;
    private bool stop2 = false;

    List<EventCenterIcon> iconList = new List<EventCenterIcon>();
    
	// Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateAnimTimer();
    }

    private void UpdateAnimTimer()
    {
        if (beginCounting)
        {
            // Uses realtimeSinceStartup, so the rotation keeps running while Time.timeScale is
            // zero.
            showTime = Time.realtimeSinceStartup - startTime;

            if (showTime > sumTime)
            {
                startTime = Time.realtimeSinceStartup;

                // With 3 entries, tp1 goes 0→-302, -302→-604, -604→-906, then num wraps to -2 and
                // it continues 906→604, 604→302, 302→0. tp2 starts at num1 = -2 and runs the same
                // cycle three steps behind.
                tp1.ResetToBegin();
                tp1.from = new Vector3(itemWidth * (num - 1), 0, 0);
                tp1.to = new Vector3(itemWidth * num, 0, 0);
                tp1.Play(true);
                num++;
                curPos1 = itemWidth * num;

                tp2.ResetToBegin();
                tp2.from = new Vector3(itemWidth * (num1 - 1), 0, 0);
                tp2.to = new Vector3(itemWidth * num1, 0, 0);
                tp2.Play(true);
                num1++;

                // Wrapping to 1 - n makes the next move start at itemWidth*(num-1) = 302*n, that
                // is n item widths to the right of zero.
                if (num > sumNum)
                {
                    num = 1 - sumNum1;
                }

                if (num1 > sumNum1)
                {
                    num1 = 1 - sumNum;
                }
            }
        }
    }

    public void SetContent(EventCenterVO vo)
    {
        if (vo == null)
        {
            return;
        }

        eventsVo = vo;

        beginCounting = true;
        updateTime = Time.realtimeSinceStartup;
        startTime = Time.realtimeSinceStartup;
        num = 1;

        if (vo.EventItems == null)
        {
            return;
        }

        // Counts the array length with null entries included, while null entries get no icon.
        sumNum = vo.EventItems.Length;
        num1 = 1 - vo.EventItems.Length;
        sumNum1 = vo.EventItems.Length;

        ClearEventsList();

        // Each entry is instantiated twice, once per grid, so iconList holds two icons per
        // non-null entry.
        foreach (EventItemInfo t in vo.EventItems)
        {
            if (t != null)
            {
                EventCenterIcon icon = Instantiate(iconPrefab) as EventCenterIcon;
                icon.gameObject.transform.parent = grid.gameObject.transform;
                icon.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                icon.gameObject.transform.localScale = new Vector3(1, 1, 1);
                icon.SetContent(t);
                iconList.Add(icon);
            }

            if (t != null)
            {
                EventCenterIcon icon = Instantiate(iconPrefab) as EventCenterIcon;
                icon.gameObject.transform.parent = grid2.gameObject.transform;
                icon.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                icon.gameObject.transform.localScale = new Vector3(1, 1, 1);
                icon.SetContent(t);
                iconList.Add(icon);
            }
        }

        grid.repositionNow = true;
        grid2.repositionNow = true;
        grid.Reposition();
        grid2.Reposition();

        // With zero or one entry there is nothing to rotate, so the timer stays off.
        if(sumNum < 2)
        {
            beginCounting = false;
        }
        else
        {
            beginCounting = true;
        }
    }

    public void ClearEventsList()
    {
        beginCounting = false;
        grid.Reposition();
        grid2.Reposition();
        foreach (EventCenterIcon icon in iconList)
        {
            if (icon.gameObject != null)
            {
                // DestroyImmediate removes the icons within the same frame, before SetContent adds
                // the new ones and repositions the grids.
                DestroyImmediate(icon.gameObject);
            }
        }
        iconList.Clear();
        grid.Reposition();
        grid2.Reposition();
        // Also releases the EVENT_CENTER asset pool entry once the icons are gone.
        AssetPool.Instance.Release(AssetPoolId.EVENT_CENTER);
    }
}
