/*
 * Lays out three column views side by side, or stacked, and lets the player reorder them by
 * dragging. mColumns is always kept indexed by each column's current position. A drag swaps the
 * column with its neighbour once the two are close enough, and a drop snaps the column into its
 * slot and raises switchHandler. Clicks and double clicks on columns are passed straight through.
 * GetSlots flattens every column's items in the current column order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DeckTableView : MonoBehaviour 
{
	public DeckColumnView columnPrefab;
	
	List<DeckColumnView> mColumns = new List<DeckColumnView>();
	List<DeckColumnItemView> mSlots = new List<DeckColumnItemView>();
	
	public event EventHandler<SimpleEventArgs> clickHandler;
	public event EventHandler<SimpleEventArgs> doubleClickHandler;
	public event EventHandler<EventArgs> switchHandler;
	
	public Direction direction = Direction.Horizontal;
	public float spacing = 160.0f;
	
	void Awake()
	{
		InitColumns();
		BindEventHandlers();
	}
	
	//start and reposition,for setting drop collider active work properly.
	void Start(){
		for(int i=0; i<mColumns.Count; i++){
			mColumns[i].Reposition();
		}
	}
	
	public void SetUnlock(int max){
		for(int i=0, length = mColumns.Count; i<length; i++){
			// i is the column's current list position, which changes after swaps. With max 1,
			// positions 0 and 1 are draggable, and position 2 is locked and gets SetAlpha(true).
			mColumns[i].isDragable = i<=max?true:false;
			mColumns[i].SetAlpha(i>max);
		}
	}
	
	public List<DeckColumnItemView> GetSlots()
	{
        // The list is rebuilt on every call so its order follows any swaps made since.
        RebuildSlots();
		return mSlots;
	}
	
	void InitColumns()
	{
		// Each column lays its items out across the table's own direction.
		DeckColumnView.Direction subDirection = DeckColumnView.Direction.Horizontal;
		
		if(direction == Direction.Horizontal)
			subDirection = DeckColumnView.Direction.Vertical;
        
        for (int i = 0; i < 3; i++)
        {
            DeckColumnView col = Instantiate(columnPrefab) as DeckColumnView;
            mColumns.Add(col);
			col.direction = subDirection;
			col.currentPosition = i;
            col.transform.parent = this.transform;
            col.transform.localScale = new Vector3(1, 1, 1);
            // Any duration below 0.1 also sets the position at once, so columns start in place.
            SetPosition(col.transform, i, 0.01f);
            col.dragHandler += OnColumnDrag;
            col.dropHandler += OnColumnDrop;
            col.clickHandler += OnColumnClick;
            col.dbClickHandler += OnColumnDoubleClick;
            // mIndex keeps the creation index, while currentPosition changes with every swap.
            col.mIndex = i;
        }
	}
	
	void RebuildSlots()
	{
		mSlots.Clear();
		
		foreach(DeckColumnView col in mColumns)
		{
			foreach(DeckColumnItemView item in col.GetItems())
			{
				mSlots.Add(item);
			}
		}
	}
	
	void BindEventHandlers()
	{
		RebuildSlots();
	}
	
	
	void OnColumnClick(object sender, SimpleEventArgs args)
	{
		if(clickHandler!=null){
			clickHandler(sender,args);
		}
	}
	void OnColumnDoubleClick(object sender, SimpleEventArgs args)
	{
		if(doubleClickHandler!=null){
			doubleClickHandler(sender,args);
		}
	}
	
	void OnColumnDrag(object sender, SimpleEventArgs args)
	{		
		DeckColumnView column = sender as DeckColumnView;
		if(!column.isDragable)return;
		int columnPosi = column.currentPosition;
		// The target is the next slot unless the drag moves backward. Backward is negative x when
		// horizontal, and positive y when vertical, because slots run downward in y.
		int targetPosi = columnPosi+1;
		
		if(direction == Direction.Horizontal)
        {
			if(column.mLastDelat.x<0)
			{
				targetPosi = columnPosi-1;
			}
		}
        else
        {
            if (column.mLastDelat.y > 0)
			{
				targetPosi = columnPosi-1;
			}
		}
		
		// Dragging past the first or last slot does nothing.
		if(targetPosi<0||targetPosi>=mColumns.Count)
			return;
		
		DeckColumnView targetColumn = mColumns[targetPosi];
		
		if(!targetColumn.isDragable)
			return;
		
		// A swap happens only when the dragged column is within a quarter of the spacing of its
		// neighbour; at spacing 160 that is 40 units.
		if(Mathf.Abs(targetColumn.transform.localPosition.x - column.transform.localPosition.x) <= (spacing/4) && direction == Direction.Horizontal ||
			Mathf.Abs(targetColumn.transform.localPosition.y - column.transform.localPosition.y) <= (spacing/4) && direction == Direction.Vertical)
		{	
			// Only the neighbour is tweened, into the dragged column's old slot, because the
			// dragged column is still following the pointer.
			SetPosition(targetColumn.transform,columnPosi,0.1f);
			targetColumn.currentPosition = columnPosi;
			column.currentPosition = targetPosi;
			// Both list entries are swapped so that mColumns stays ordered by position.
			mColumns[columnPosi] = targetColumn;
			mColumns[targetPosi] = column;
		}

	}
	
	void OnColumnDrop(object sender, EventArgs args)
	{
		DeckColumnView column = sender as DeckColumnView;
		int columnPosi = column.currentPosition;
		
		// On release, the dragged column snaps to the slot it now owns.
		SetPosition(column.transform,columnPosi,0.01f);
		
		if(switchHandler!=null){
			switchHandler(this, new EventArgs());
		}
	}
	
	void SetPosition(Transform trans,int index,float seconds)
	{
		float x = 0f, y = 0f, z = 0f;
		if(direction == Direction.Horizontal)
		{
			// For example, index 2 at spacing 160 gives x = 320 when horizontal, or y = -320 when
			// vertical.
			x = index * spacing;
		} 
        else
        {
			y = -index * spacing;
		}
		// Short durations set the position immediately, and the tween still begins toward the same
		// point.
		if(seconds<0.1f){
			trans.localPosition = new Vector3(x, y, z);	
		}
		TweenPosition.Begin(trans.gameObject, seconds, new Vector3(x, y, z));
	}
	
	public enum Direction{
		Horizontal,
		Vertical,
	}
	
	public class DeckClickEvent : EventArgs{
		public DeckItemVO vo;
	}
}
