/*
 * A horizontal list in a draggable panel that reports the item nearest the middle of the view
 * through focusCallback whenever that item changes (the gacha summary's card row).
 */
using System.Collections.Generic;
using UnityEngine;

public class HScrollListFocus : MonoBehaviour
{
	public UIDraggablePanel dragPanel;
	public float itemWidth = 200f;
	public bool repositionNow;
	public UIEventListener.VoidDelegate focusCallback;

	private List<GameObject> mItems = new List<GameObject>();
	private GameObject mFocus;

	public void AddItem(GameObject item)
	{
		item.transform.parent = dragPanel.transform;
		item.transform.localScale = Vector3.one;
		mItems.Add(item);
	}

	public void RemoveAll()
	{
		foreach (GameObject item in mItems)
		{
			if (item != null)
			{
				item.transform.parent = null;
				Destroy(item);
			}
		}
		mItems.Clear();
		mFocus = null;
	}

	/// <summary>
	/// Scrolls back to the start; the next frame reports the focused item again.
	/// </summary>
	public void ResetFocus()
	{
		mFocus = null;
		dragPanel.ResetPosition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			for (int i = 0; i < mItems.Count; i++)
			{
				Transform t = mItems[i].transform;
				t.localPosition = new Vector3(i * itemWidth, 0f, t.localPosition.z);
			}
			dragPanel.ResetPosition();
		}
		GameObject nearest = null;
		float best = float.MaxValue;
		float middle = dragPanel.panel.clipRange.x;
		foreach (GameObject item in mItems)
		{
			float d = Mathf.Abs(item.transform.localPosition.x - middle);
			if (d < best)
			{
				best = d;
				nearest = item;
			}
		}
		if (nearest != null && nearest != mFocus)
		{
			mFocus = nearest;
			if (focusCallback != null)
			{
				focusCallback(nearest);
			}
		}
	}
}
