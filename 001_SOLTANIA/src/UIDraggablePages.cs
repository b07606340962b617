/*
 * Shows a vertical list of equally sized pages inside a clipping NGUI panel. Only the views for
 * pages near the current one are created, and views that fall outside that window are reused.
 * SetPages resets everything and lays out page bounds downward from the origin. SetCurrentPage
 * tweens the container to a page and fills the visible window through the caller's delegates.
 * Drags arrive through OnDragging and OnDraggOver: the first call of a drag builds a drag plane,
 * each call moves the container within the clip bounds, and the drag end flips one page on a fast
 * drag or snaps to the nearest page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
// This UIDraggablePages component allows the created panel can be dragged to display all contents. When you create a
// scrollableTexture, you should set the script to the panel and add collider and UIDraggablePanel to the containing
// object.
public class UIDraggablePages: MonoBehaviour
{
    /// <summary>
    /// Creates a view into obj; the return value is not read, only whether obj ends up null.
    /// </summary>
    public delegate bool NewPageViewDelegate(ref GameObject obj);
    /// <summary>
    /// Fills obj with the content of page; it is called whenever a view is bound to a new page
    /// index.
    /// </summary>
    public delegate void SetPageContentDelegate(int page, ref GameObject obj);
    public delegate void SwitchPageDelegate(int pageIdx, GameObject pageView);

    /// <summary>
    /// Clipping panel that limits dragging and that pages are aligned to; if left unset it is
    /// looked up among the parents.
    /// </summary>
    public UIPanel  ClipPanelOfParent = null;
    private int CrtPage = 0;
    public PagesIndicator PageIndicatorObj = default(PagesIndicator);
    public Vector3 scale = Vector3.one;
    public float MomentumAmount = 35f;
    /// <summary>
    /// bFirstPressed marks that the next OnDragging call starts a new drag; bIsDragging is set only
    /// when StartDrag accepted the drag.
    /// </summary>
    private bool bIsDragging = false, bFirstPressed = true;
    private Plane DetectPlane;
    private Vector3 LastTouchPos;
    private Vector3 mMomentum = Vector3.zero;
    /// <summary>
    /// Combined page bounds in the clip panel's space; they are shifted along with the container
    /// during a drag.
    /// </summary>
    private Bounds BoundsInClipPanelSpace;

    private Vector2 PageSizeInLocalSpace;
    private Bounds[] PagesBoundsInLocalSpace = null;
    private Bounds BoundsInLocalSpace;
    /// <summary>
    /// Maps a page index to the view bound to it; views are moved to other indices rather than
    /// destroyed, except in Clear.
    /// </summary>
    private Dictionary<int, GameObject> PagesViewsMap = null;
    private int PagesNumInScreen = 0;
    private NewPageViewDelegate     OnNewPageView;
    private SetPageContentDelegate  OnSetPageContent;
    private SwitchPageDelegate      OnSwitchPage;

    public int CurrentPage { get { return CrtPage; } }

    void Start(){
        if (ClipPanelOfParent == null) FindPanel();
    }

    void InitPageIconPanel(int maxPageNum)
    {
    }
    void OnEnable() {
        bFirstPressed = true;
        bIsDragging = false;
    }


    public void SetPages(int pageNum, Vector2 pageSizeInMySpace, int pagesNumInScreen, NewPageViewDelegate newPageDelegate, SetPageContentDelegate setContentDelegate, SwitchPageDelegate switchPageDelegate)
    {
        // Must be set before AddPages and SetCurrentPage, which size the visible window from it.
        PagesNumInScreen = pagesNumInScreen;
        // Destroys the existing views and drops the page bounds, so AddPages below starts from
        // zero pages.
        Clear();
        if (PagesViewsMap == null) PagesViewsMap = new Dictionary<int, GameObject>();
        OnNewPageView    = newPageDelegate;
        OnSetPageContent = setContentDelegate;
        OnSwitchPage = switchPageDelegate;
        PageSizeInLocalSpace = pageSizeInMySpace;
        // Zero-size bounds at the origin; AddPages grows them to cover every page.
        BoundsInLocalSpace = new Bounds(Vector3.zero, Vector3.zero);
        AddPages(pageNum);
    }

    public void AddPages(int pageNum)
    {
        // The array is rebuilt rather than extended: the old count is added and all bounds are
        // recomputed. E.g. 3 pages plus AddPages(2) lays out 5 pages.
        if (PagesBoundsInLocalSpace != null) {
            int oldNum = PagesBoundsInLocalSpace.Length;
            PagesBoundsInLocalSpace = null;
            pageNum += oldNum;
        }
        PagesBoundsInLocalSpace = new Bounds[pageNum];
        for (int i = 0; i < pageNum; ++i)
        {
            // The Bounds constructor takes this vector as the centre, so page i is centred at y =
            // -i * height. With height 100, page 0 spans 50 to -50 and page 2 spans -150 to -250.
            Vector3 minPos = new Vector3(0, -i * PageSizeInLocalSpace.y, 0);
            Vector3 size = new Vector3(PageSizeInLocalSpace.x, PageSizeInLocalSpace.y, 1);
            PagesBoundsInLocalSpace[i] = new Bounds(minPos, size);

            //update bounds
            BoundsInLocalSpace.Encapsulate(PagesBoundsInLocalSpace[i].min);
            BoundsInLocalSpace.Encapsulate(PagesBoundsInLocalSpace[i].max);
        }
        if (PageIndicatorObj != null)
        {
            // The indicator gets the full page count and SetCurrentPage as its callback, so
            // choosing a page there moves the list.
            PageIndicatorObj.Init(pageNum, PageIndicatorObj.gameObject.transform, SetCurrentPage);
            PageIndicatorObj.SetPage(CrtPage);
        }
    }

    public void SetCurrentPage(int page)
    {
        // Out-of-range requests go to the first or last page.
        CrtPage = Mathf.Clamp(page, 0, PagesBoundsInLocalSpace.Length - 1);
        //adjust pos
        Bounds bounds = PagesBoundsInLocalSpace[CrtPage];
        // The target y puts the page's top edge on the clip area's top edge (clip centre y plus
        // half its height). E.g. height 100, page 2 with its top at -150, clip centre 0 and height
        // 100: target y = 50 + 150 = 200.
        float dPos = -bounds.max.y;
        Vector4 cg = ClipPanelOfParent.clipRange;
        float panelCenterHeight = cg.y + cg.w * 0.5f;
        TweenPosition.Begin(gameObject, .15f, new Vector3(0, panelCenterHeight + dPos, 0));

        // Window of indices to fill: from one before page (not below 0) up to, but excluding, page
        // + PagesNumInScreen - 1, capped at the page count. E.g. page 3 with 3 pages on screen and
        // 10 pages gives 2, 3, 4; page 0 gives 0, 1.
        int curBeginIdx = page - 1;
        if (curBeginIdx < 0) curBeginIdx = 0;
        int curEndIdx = System.Math.Min(page + PagesNumInScreen - 1, PagesBoundsInLocalSpace.Length);
        Vector3 visPos = Vector3.zero;
        if (curBeginIdx < page) visPos.y = PagesBoundsInLocalSpace[curBeginIdx].size.y;
        // With no views yet, each index in the window gets a new view that is parented, placed at
        // its page centre and filled; an index whose creation yields null stays empty.
        if (PagesViewsMap == null || PagesViewsMap.Count == 0) {
            if (OnSetPageContent != null) {
                for (int i = curBeginIdx; i < curEndIdx; ++i) {
                    GameObject resultObj = null;
                    OnNewPageView(ref resultObj);
                    if (resultObj == null) continue;
                    resultObj.transform.parent = transform;
                    resultObj.transform.localScale = Vector3.one;
                    resultObj.transform.localPosition = PagesBoundsInLocalSpace[i].center;
                    visPos.y -= PagesBoundsInLocalSpace[i].size.y;
                    PagesViewsMap[i] = resultObj;
                    OnSetPageContent(i, ref resultObj);
                }
            } else {
                Debug.LogWarning("OnSetPageContent should be configured!");
            }
        } else {
            // With views present, each window index that has no view takes one from a page outside
            // the window, or a new one if none is free. That view is refilled and keyed to the new
            // index, and every view in the window is then placed at its page centre.
            for (int i = curBeginIdx; i < curEndIdx; ++i)
            {
                GameObject hasViewObj = null;
                bool found = PagesViewsMap.TryGetValue(i, out hasViewObj);
                if (!found) {
                    //get from cache
                    int retrive = GetUnusedPageViewOf(page);
                    if (retrive == -1) {
                        OnNewPageView(ref hasViewObj);
                        if (hasViewObj != null) {
                            hasViewObj.transform.parent = transform;
                            hasViewObj.transform.localScale = Vector3.one;
                        }
                    } else {
                        hasViewObj = PagesViewsMap[retrive];
                        // Removing the old key first keeps one view from being listed under two
                        // pages.
                        PagesViewsMap.Remove(retrive);
                    }
                    if (hasViewObj != null) {
                        if (OnSetPageContent != null) OnSetPageContent(i, ref hasViewObj);
                        PagesViewsMap[i] = hasViewObj;
                    }
                }
                if (hasViewObj != null) {
                    hasViewObj.transform.localPosition = PagesBoundsInLocalSpace[i].center;
                }
                visPos.y -= PagesBoundsInLocalSpace[i].size.y;
            }
        }
        if (PageIndicatorObj != null) {
            PageIndicatorObj.SetPage(CrtPage);
        }

        // The switch callback gets the current page and its view, or null if that page has no
        // view.
        if (OnSwitchPage != null) {
            GameObject crtView = null;
            PagesViewsMap.TryGetValue(CrtPage, out crtView);
            OnSwitchPage(CrtPage, crtView);
        }
    }

    private int GetUnusedPageViewOf(int page)
    {
        if (PagesViewsMap != null)
        {
            foreach(KeyValuePair<int, GameObject> kvp in PagesViewsMap)
            {
                // A view is unused when its key lies outside page - 1 to page + PagesNumInScreen -
                // 2, the same window SetCurrentPage fills. The first such key in dictionary order
                // is returned, or -1 if there is none.
                if (kvp.Key < page - 1 || kvp.Key > page + PagesNumInScreen - 2)
                {
                    return kvp.Key;
                }
            }
        }
        return -1;
    }
    public int MaxPageNum() {
        if (PagesBoundsInLocalSpace == null)
            return 0;
        return PagesBoundsInLocalSpace.Length;
    }

    private void Clear()
    {
        if (PagesViewsMap != null)
        {
            foreach(KeyValuePair<int, GameObject> kvp in PagesViewsMap)
            {
                // Views are destroyed, not only unlinked, so callers must not keep using them
                // after a new SetPages.
                UnityEngine.Object.Destroy(kvp.Value);
            }
            PagesViewsMap.Clear();
        }

        if (PagesBoundsInLocalSpace != null)
            PagesBoundsInLocalSpace = null;
    }

    public void OnDragging(Vector2 delta) {
        // The first drag event after a drag end or OnEnable starts the drag; later events only
        // move the container.
        if (bFirstPressed) {
            bFirstPressed = false;
            StartDrag();
        }
        OnDraggingY();
    }

    public void OnDraggOver(Vector2 delta) {
        // Resets the latch so the next drag starts fresh; snapping happens only if StartDrag
        // actually began a drag.
        bFirstPressed = true;
        if (bIsDragging) {
            OnDragDroppedY(delta);
        }
        bIsDragging = false;
    }
    void StartDrag()
    {
        // A disabled or inactive container ignores the drag and leaves bIsDragging false, so the
        // release does not snap.
        if (enabled && NGUITools.GetActive(gameObject))
        {
            bIsDragging = true;

            if (ClipPanelOfParent == null) FindPanel();

            // Calculate the position and size of the relative bounds
            BoundsInClipPanelSpace = CalculateRelativeBounds(ClipPanelOfParent.cachedTransform);
            mMomentum = Vector3.zero;

            // A running SpringPosition would keep pulling the container while the finger moves it,
            // so it is switched off for the drag.
            SpringPosition sp = GetComponent<SpringPosition>();
            if (sp != null) sp.enabled = false;
            LastTouchPos = UICamera.lastHit.point;

            Transform trans = UICamera.currentCamera.transform;

            // Create the plane to drag along
            DetectPlane = new Plane((ClipPanelOfParent != null ? ClipPanelOfParent.cachedTransform.rotation : trans.rotation) * Vector3.back, LastTouchPos);
        }
    }
    void OnDraggingY() {
        if (bIsDragging && enabled && NGUITools.GetActive(gameObject))
        {
            // Lets NGUI decide from the touch's movement whether the release still counts as a
            // click.
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
            Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
            float dist = 0f;

            if (DetectPlane.Raycast(ray, out dist))
            {
                Vector3 currentTouchPos = ray.GetPoint(dist);
                // World-space movement since the previous projected point; only this change is
                // applied, so the content follows the finger without jumping.
                Vector3 offset = currentTouchPos - LastTouchPos;

                if (offset.x != 0f || offset.y != 0f && scale != Vector3.one)
                {
                    // Adjust for scale
                    offset = transform.InverseTransformDirection(offset);
                    // Per-axis scale applied in the container's local space; e.g. a scale of (0,
                    // 1, 1) removes local x movement.
                    offset.Scale(scale);
                    offset = transform.TransformDirection(offset);
                }

                // Adjust the momentum
                mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * MomentumAmount), 0.67f);
                LastTouchPos = currentTouchPos;
                Vector3 oldPos = transform.localPosition;
                // Move the panel
                transform.position += offset;
                // Shifting the cached bounds by the local position change keeps them in step with
                // the moved content without recomputing them.
                BoundsInClipPanelSpace.center = BoundsInClipPanelSpace.center + (transform.localPosition - oldPos);

                // Constrain the UI to the clip rect bounds
                if (ClipPanelOfParent.clipping != UIDrawCall.Clipping.None && ClipPanelOfParent.ConstrainTargetToBounds(transform, ref BoundsInClipPanelSpace, true)) mMomentum = Vector3.zero;
            }
        }
    }
    void OnDragDroppedY(Vector2 delta)
    {
        // delta is the clicker's total drag offset, divided by the last frame's time. E.g. an
        // offset of (0, 40) over 0.016 s gives a speed of 2500, squared 6,250,000, which is above
        // the threshold and counts as a flick.
        Vector2 speed2 = delta / Time.deltaTime;
        bool forceDrag = speed2.sqrMagnitude > 2440625f;
        if (forceDrag)
        {
            // A positive y drag goes to the next page, which lies lower in the list; the first and
            // last pages are never passed.
            if (delta.y > 0)
            {
                //drag to upper
                if (CrtPage < PagesBoundsInLocalSpace.Length - 1) SetCurrentPage(CrtPage + 1);
            }
            else
            {
                if (CrtPage > 0) SetCurrentPage(CrtPage - 1);
            }
        }
        else
        {
            // Slow drags snap to the page whose centre is nearest the clip centre.
            int pageRes = PosToPage();
            SetCurrentPage(pageRes);
        }
    }
    Bounds CalculateRelativeBounds(Transform root)
    {
        // With no pages the result is zero-size bounds at the origin.
        if (PagesBoundsInLocalSpace.Length == 0)
            return new Bounds(Vector3.zero, Vector3.zero);

        Matrix4x4 toLocal = root.worldToLocalMatrix;
        Transform myT = transform;
        // The two corners of the combined page bounds are taken through world space into root's
        // space, and the result is the box spanning them.
        var localMax = myT.TransformPoint(BoundsInLocalSpace.max);
        localMax = toLocal.MultiplyPoint3x4(localMax);
        var localMin = myT.TransformPoint(BoundsInLocalSpace.min);
        localMin = toLocal.MultiplyPoint3x4(localMin);
        Bounds result = new Bounds(localMin, Vector3.zero);
        result.Encapsulate(localMax);
        return result;
    }
    void FindPanel()
    {
        ClipPanelOfParent = UIPanel.Find(transform, false);
    }
    /// <summary>
    /// return the index of the page whose center is nearest to the clip range's y position.
    /// </summary>
    int PosToPage()
    {
        // Without clipping there is no clip centre to compare with, so the page stays where it is.
        if (ClipPanelOfParent.clipping == UIDrawCall.Clipping.None)
        {
            return CrtPage;
        }
        float minDist = float.MaxValue;
        int page = CrtPage;
        Vector4 cg = ClipPanelOfParent.clipRange;
        // Page centres are compared with the clip centre y in the panel's local space; on a tie
        // the lower index wins because the test is strictly less.
        float panelCenterHeight = cg.y;
        int pageNum = PagesBoundsInLocalSpace.Length;
        for (int i = 0; i < pageNum; ++i)
        {
            Bounds bd = PagesBoundsInLocalSpace[i];
            Vector3 worldCenter = transform.TransformPoint(bd.center);
            Vector3 clipCenter = ClipPanelOfParent.transform.worldToLocalMatrix.MultiplyPoint3x4(worldCenter);
            float d = System.Math.Abs(panelCenterHeight - clipCenter.y);
            if (d < minDist)
            {
                minDist = d;
                page = i;
            }
        }
        return page;
    }
    void BoundsToMyLocalSpace01(ref Bounds result, Bounds src, Transform localToWorld)
    {
        // Maps src from localToWorld's space through world space into this transform's space;
        // SetMinMax then sets the centre and extents from the mapped corners, overriding the
        // centre assigned before it.
        Vector3 localCenter = localToWorld.TransformPoint(src.center);
        Vector3 localMax    = localToWorld.TransformPoint(src.max);
        Vector3 localMin    = localToWorld.TransformPoint(src.min);
        Matrix4x4 worldToLocal = transform.worldToLocalMatrix;
        localCenter = worldToLocal.MultiplyPoint3x4(localCenter);
        localMax = worldToLocal.MultiplyPoint3x4(localMax);
        localMin = worldToLocal.MultiplyPoint3x4(localMin);
        result.center = localCenter;
        result.SetMinMax(localMin, localMax);
    }
}
