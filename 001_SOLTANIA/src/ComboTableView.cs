/*
 * Fixed row of combo slots. Awake instantiates maxItem ComboItemView copies under the grid once,
 * and later calls only refill them. Each slot reports clicks, long presses and animation ends back
 * here, and the matching event is raised with that slot as the SimpleEventArgs data, so listeners
 * see which slot acted. The slots are exposed through items and GetItem.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ComboTableView : MonoBehaviour 
{
#region member variable
    // 卡池
    public UIGrid               grid;
    public ComboItemView        comboItemPrefab;

    /// <summary>
    /// Holds the slots in creation order, so index i matches position i in SetContent.
    /// </summary>
    private List<ComboItemView> mComboList = new List<ComboItemView>();

    public int                  maxItem = 7;

    public event EventHandler<SimpleEventArgs>  singleClickHandler;
    public event EventHandler<SimpleEventArgs>  longPressStartHandler;
    public event EventHandler<SimpleEventArgs>  longPressOverHandler;
    public event EventHandler<SimpleEventArgs>  aniOverHandler;
#endregion

    public List<ComboItemView> items
    {
        get { return mComboList; }
    }
	#region Lifecycle method

    private void Awake()
    {
        // Built in Awake so the slots exist before another component's Start can call SetContent.
        InitGrid();
    }

    // Use this for initialization
	void Start () 
	{
    }
	#endregion
	//--------------------------------------------------------------------------

    void OnClick()
    {
        HDebug.Log("combo item click");
    }

    private void InitGrid()
    {
        for (int i = 0; i < this.maxItem; ++i)
        {
            var it = (GameObject.Instantiate(this.comboItemPrefab) as ComboItemView);

            it.transform.parent = grid.transform;
            it.transform.localPosition = new Vector3(0, 0, -1);
            it.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            this.mComboList.Add(it);
        }
    }

    public ComboItemView GetItem(int i)
    {
        // Indexes at or past the slot count return null.
        return i < mComboList.Count ? mComboList[i] : null;
    }

    public void SetContent(List<ComboItemVO> combos,bool showBoarder=true)
    {
        // Example: 3 combos with maxItem 7 fill slots 0 to 2, and slots 3 to 6 are set empty with
        // the given border setting.
        int curIndex = Mathf.Min(this.maxItem, combos.Count);
        for (int curTime = 0; curTime < curIndex; ++curTime)
        {
            var item = this.mComboList[curTime];
            item.SetContent(combos[curTime]);
        }

        for (int curTime = curIndex; curTime < this.maxItem; ++curTime)
        {
            this.mComboList[curTime].SetContent(null, showBoarder);
        }

        // repositionNow makes the grid lay the slots out again.
        this.grid.repositionNow = true;
    }
    public void Clear()
    {
        int count = mComboList.Count;

        for (int curIndex = 0; curIndex < count; ++curIndex)
        {
            // Slots emptied here use SetContent's default, so their border is shown.
            this.mComboList[curIndex].SetContent(null);
        }
    }
    public void OnComboClick(ComboItemView view)
    {
        if ( this.singleClickHandler != null )
        {
            this.singleClickHandler(this,new SimpleEventArgs(view));
        }
    }

    public void OnComboLongPress(ComboItemView view)
    {
        if (this.longPressStartHandler != null)
        {
            this.longPressStartHandler(this, new SimpleEventArgs(view));
        }
    }

    public void OnComboLongPressOver(ComboItemView view)
    {
        if (this.longPressOverHandler != null)
        {
            this.longPressOverHandler(this, new SimpleEventArgs(view));
        }
    }

    public void OnComboAniEnd(ComboItemView view)
    {
        if (this.aniOverHandler != null)
        {
            this.aniOverHandler(this, new SimpleEventArgs(view));
        }
    }
}
