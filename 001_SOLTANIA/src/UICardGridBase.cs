/*
 * Base for the card grids. On Awake it collects the existing children as items, creates leading
 * and trailing padding objects from paddingPrefab, and records the starting local position of the
 * enclosing UIDraggablePanel as the reference for scroll offsets. AddItem, RemoveItem and Clear
 * change the item list and set repositionNow; a derived class such as UICardGrid does the layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICardGridBase : MonoBehaviour
{
    public float cellWidth = 95f;
    public float cellHeight = 135f;
    public GameObject paddingPrefab;
    public int paddingPixar;
    public bool repositionNow = true;
    protected List<GameObject> goList = new List<GameObject>();
    protected GameObject paddingAhead = null;
    protected GameObject paddingTail = null;
    protected UIDraggablePanel dragPanel = null;
    protected Vector3 initPosition;

    #region Unity View
    void Awake()
    {
        InitBase();
    }
    #endregion

    private void InitBase()
    {
        // Children are collected before the paddings are created and parented here, so the
        // paddings never enter goList.
        InitChildren();
        InitPadding();

        // Requires a UIDraggablePanel on this object or a parent; initPosition is copied once and
        // not updated afterwards.
        dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        Vector3 localPos = dragPanel.transform.localPosition;
        initPosition = new Vector3(localPos.x, localPos.y, localPos.z);
    }

    private void InitChildren()
    {
        for (int i = 0, imax = transform.childCount; i < imax; ++i)
        {
            goList.Add(transform.GetChild(i).gameObject);
        }
    }

    private void InitGo(GameObject go)
    {
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0f, 0f, 0f);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void InitPadding()
    {
        if (paddingPrefab == null)
        {
            // Without a prefab the padding width is forced to 0, so layouts leave no gap.
            this.paddingPixar = 0;
            return;
        }

        this.paddingAhead = Instantiate(paddingPrefab) as GameObject;
        this.paddingTail = Instantiate(paddingPrefab) as GameObject;

        InitGo(paddingAhead);
        InitGo(paddingTail);
    }

    public void AddItem(GameObject go)
    {
        // Adding an item already in the list does nothing; new items start hidden until the next
        // layout.
        foreach (var item in goList)
        {
            if (item == go)
            {
                return;
            }
        }
        go.transform.parent = transform;
        go.SetActive(false);
        goList.Add(go);
        repositionNow = true;
    }

    public void RemoveItem(GameObject go)
    {
        // The object is destroyed even when it was not in the list.
        goList.Remove(go);
        Destroy(go);
        repositionNow = true;
    }

    public void Clear()
    {
        foreach (var go in goList)
        {
            // Destroys the items only; the padding objects survive.
            Destroy(go);
        }
        goList.Clear();

        repositionNow = true;
    }

    public List<GameObject> elements
    {
        get
        {
            // Returns the live list, so changes made by callers alter the grid directly.
            return goList;
        }
    }

    public bool isPadding(GameObject go)
    {
        return go == paddingTail || go == paddingAhead;
    }

    public int FindIndex(GameObject go)
    {
        // Returns -1 when go is not an item.
        return goList.FindIndex((GameObject curGo) => { return go == curGo; });
    }
}
