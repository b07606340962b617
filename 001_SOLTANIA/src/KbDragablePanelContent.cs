/*
 * Decides on each press whether dragging moves the item or scrolls the enclosing UIDraggablePanel,
 * based on the first drag delta. OnPress resets the state. The first OnDrag classifies the motion,
 * later drags either call OnDragging or forward to the panel, and release ends it. Subclasses
 * override the three virtual hooks to act on drag-and-drop.
 */
using UnityEngine;

public class KbDragablePanelContent : MonoBehaviour
{
	public enum MotionType
	{
		None,
		Scroll,
		DragDrop
	}
	private MotionType motion = MotionType.DragDrop;
	
	private bool mIsDragging = false;
	private UIDraggablePanel mDraggablePanel;
    protected Vector3 mOffset;

    void Awake() {
    }

    void Start()
    {
    }

    public virtual void OnDragStart()
    {
    }

    public virtual void OnDragging(Vector2 delta)
    {
    }

    public virtual void OnDragDrop()
    {
    }

    void OnDrag(Vector2 delta)
    {
        // Only the first drag after a press classifies the motion.
        if (!mIsDragging)
        {
            mIsDragging = true;
            MotionDetect(delta);
			
			if(motion == MotionType.DragDrop)
			{
            	OnDragStart();
			}
			else if(motion == MotionType.Scroll)
			{
				mDraggablePanel.Press(true);
				mDraggablePanel.Drag();
			}
		}
		else
		{
			if(motion == MotionType.DragDrop)
			{
            	// mOffset totals the movement since the press, and the press zeroes it.
            	mOffset += (Vector3)(delta);
            	OnDragging(delta);
			}
			else
			{
				mDraggablePanel.Drag();
			}
		}
    }

    void OnPress(bool isPressed)
    {
        mIsDragging = false;
        if (isPressed)
        {
            InitItem();
			mOffset = new Vector3(0.0f, 0.0f, 0.0f);
		}
        else
        {
			if (motion == MotionType.DragDrop)
			{
            	OnDragDrop();
			}
			else if(motion == MotionType.Scroll)
			{
				mDraggablePanel.Press(isPressed);
			}
		}
		
        // The collider is off while pressed and comes back on release.
        Collider c = collider;
        if (c != null)
        {
            c.enabled = !isPressed;
        }
    }
	
	void InitItem()
	{
		mDraggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		// The motion stays None until a drag occurs, so a press without any drag fires neither
		// hook on release.
		motion = MotionType.None;
	}
	
	void MotionDetect(Vector2 delta)
	{
		motion = MotionType.DragDrop;
		if(mDraggablePanel != null)
		{
			// A zero y scale means the panel scrolls horizontally. A delta of (5, 10) passes every
			// test (ratio 2) and scrolls, while (1, 10) has a ratio of 10 and becomes
			// drag-and-drop.
			if(mDraggablePanel.scale.y == 0)
			{
				if(Mathf.Abs(delta.x)>0.6f && Mathf.Abs(delta.y)<20f && Mathf.Abs(delta.y/delta.x)<6)
				motion = MotionType.Scroll;
			}
			else if(mDraggablePanel.scale.x == 0)
			{
				if(Mathf.Abs(delta.y)>0.6f && Mathf.Abs(delta.x)<20f && Mathf.Abs(delta.x/delta.y)<6)
				{
					motion = MotionType.Scroll;
				}
			}
			HDebug.Log("scroll list motion detection:  x="+delta.x+"  y="+delta.y+" motionType = "+motion.ToString());
		}
		
	}
}
