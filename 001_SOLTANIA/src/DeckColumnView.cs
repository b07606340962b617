/*
 * Drives one column of four deck item views that is laid out, faded, dragged and clicked as a
 * single unit. Awake builds the items, and Reposition spaces them along the chosen direction. Two
 * drag paths move the whole column and raise dragHandler: OnDrag applies an offset it is given,
 * and OnDraging raycasts touches against a plane. OnDrop ends either drag. The bDragging flag ties
 * these together: the first drag call sets it, OnDrop clears it, and while it is set single clicks
 * are ignored. Listeners get the column as sender, and click events carry the item view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DeckColumnView : MonoBehaviour
{
    public DeckColumnItemView deckItemPrefab;
	/// <summary>
	/// Gap in local units between neighbouring items in Reposition; with 135, item 2 sits at x=270
	/// when horizontal or y=-270 when vertical.
	/// </summary>
	public float spacing = 135.0f;

	/// <summary>
	/// Delta from the latest OnDrag or OnDraging call, kept here because dragHandler is raised with
	/// no event args.
	/// </summary>
	public Vector2 mLastDelat = new Vector2(0,0);

    public Direction direction;
    public int mIndex;
	public int currentPosition = -1;


    public bool isDragable = true;

	/// <summary>
	/// Set by the first drag call and cleared only by OnDrop, so start position and drag plane are
	/// captured once per drag.
	/// </summary>
	bool bDragging = false;

	/// <summary>
	/// Local position when an OnDrag drag began; every OnDrag offset is applied to this, not to the
	/// current position.
	/// </summary>
	Vector3 mInitPos;
	/// <summary>
	/// Last hit point on the drag plane in world space; OnDraging moves by the difference from it
	/// each call.
	/// </summary>
	Vector3 mLastPos;
	private Plane mPlane;
 
    List<DeckColumnItemView> mList = new List<DeckColumnItemView>();

	public event EventHandler<SimpleEventArgs> dragHandler; 
	public event EventHandler<SimpleEventArgs> dropHandler; 
	public event EventHandler<SimpleEventArgs> clickHandler; 
	public event EventHandler<SimpleEventArgs> dbClickHandler; 

    void Awake()
    {
        // The column holds four items; deckItemPrefab must be assigned before Awake runs.
        for (int i = 0; i < 4; i++)
        {
            DeckColumnItemView item = Instantiate(deckItemPrefab) as DeckColumnItemView;
            item.transform.parent = transform;
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            mList.Add(item);
        }
    }

    void Start()
    {
      
    }

	/// <summary>
	/// Finishing an active drag here restores z and raises dropHandler, so listeners are not left
	/// waiting for a drop.
	/// </summary>
	void OnDisable(){

		if(bDragging){
			OnDrop();
		}
	}

	public void SetAlpha(bool bTransparent)
	{
		foreach (DeckColumnItemView dciv in mList)
		{
			dciv.SetAlpha(bTransparent);
		}
	}

    public List<DeckColumnItemView> GetItems()
    {
        return mList;
    }

    public void Reposition()
    {
        for (int i = 0, imax = mList.Count; i < imax; ++i)
        {
            float x = 0f;
            float y = 0f;
            // z of -1 puts the items just in front of the column's own plane.
            float z = -1.0f;
            if (direction == Direction.Horizontal)
            {
                x = i * spacing;
            }
            else
            {
                // Negative so that a vertical column stacks downward from its origin.
                y = -i * spacing;
            }

            mList[i].transform.localPosition = new Vector3(x, y, z);
        }
    }

	public void OnLongPress(bool pressed)
	{
		// Enlarges the column by 10% in x and y while held, leaving z scale at 1.
		float scale = pressed ? 1.1f : 1.0f;
		this.transform.localScale  = new Vector3(scale, scale, 1.0f);
	}

	public void OnDrag(Vector2 delta, Vector3 offset)
	{
        if(!bDragging)
		{
			bDragging = true;
			mInitPos = this.transform.localPosition;
		}
		
        // Keeps only movement across the layout axis: a horizontal column loses offset.x, a
        // vertical one loses offset.y; e.g. horizontal with offset (30,40,5) ends as (0,40,-100).
        if(direction == Direction.Horizontal){
            offset.x = 0;
        }else{
            offset.y = 0;
        }
		// Pulls the dragged column to z -100, in front of the others; OnDrop puts it back at -1.
		offset.z = -100.0f;
		this.transform.localPosition = mInitPos + offset;
        
		mLastDelat = delta;

		// An event with no subscribers is null, and null fails the is test, so nothing is invoked
		// then.
		if(dragHandler is EventHandler<SimpleEventArgs>)
		{
			dragHandler(this, null);
		}
	}

	public void OnDraging(Vector2 delta)
	{
		if(!bDragging)
		{
			bDragging = true;

			// On the first call the hit point is stored and a plane through it is built facing
			// back along the UIPanel's rotation, or the camera's if there is no panel, so later
			// touches all project onto that plane.
			mLastPos = UICamera.lastHit.point;
            Transform trans = UICamera.currentCamera.transform;
            UIPanel pan = this.GetComponent<UIPanel>();
            mPlane = new Plane(((pan != null) ? pan.cachedTransform.rotation : trans.rotation) * Vector3.back, mLastPos);
		}

		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
        float dist = 0f;
        
        // If the ray is parallel to the plane, Raycast returns false and this call neither moves
        // the column nor raises dragHandler.
        if (mPlane.Raycast(ray, out dist))
        {
            var currentPos = ray.GetPoint(dist);
            // Offset is the movement since the previous call, so the column's position builds up
            // through the += below.
            var offset = currentPos - mLastPos;
            mLastPos = currentPos;

			if (offset.x != 0f || offset.y != 0f)
			{
				// Converting to local space, keeping only local y and converting back limits this
				// path to the column's own y axis; e.g. local (12,-8,0) becomes (0,-8,0).
				offset = this.transform.InverseTransformDirection(offset);
				offset.Scale(new Vector3(0,1,0));
				offset = this.transform.TransformDirection(offset);
				
			}

			this.transform.position += offset;
			// The world move can change local z, so z is forced to -100 again, as in OnDrag.
			Vector3 pos = this.transform.localPosition;
			pos.z = -100.0f;
			this.transform.localPosition = pos;

			mLastDelat = delta;

			if(dragHandler is EventHandler<SimpleEventArgs>)
			{
				dragHandler(this, null);
			}
        }
	}

	public void OnDrop()
	{
		bDragging = false;

		// x and y stay where the drag left them; only the depth goes back to the resting -1.
		this.transform.localPosition 
			= new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -1.0f);

		if(dropHandler is EventHandler<SimpleEventArgs>){
			dropHandler(this, null);
		}
	}

	public void OnOneClick(DeckColumnItemView view)
	{
		// Single clicks are dropped while a drag is active; double clicks are not.
		if(clickHandler is EventHandler<SimpleEventArgs> && ! bDragging)
		{
			clickHandler(this, new SimpleEventArgs(view));
		}
	}

	public void OnDbClick(DeckColumnItemView view)
	{
		if(dbClickHandler is EventHandler<SimpleEventArgs>  )
		{
			dbClickHandler(this, new SimpleEventArgs(view));
		}
	}


    public enum Direction
    {
        Horizontal,
        Vertical,
    }
}
