/*
 * A vertical list in a draggable panel: each added item goes below the last one, itemSpace apart.
 */
using System.Collections.Generic;
using UnityEngine;

public class DScrollList : MonoBehaviour
{
	public UIDraggablePanel dragPanel;
	public float itemSpace;

	private List<GameObject> mItems = new List<GameObject>();
	private float mBottom;

	public void AddItem(GameObject item)
	{
		Transform t = item.transform;
		t.parent = dragPanel.transform;
		t.localScale = Vector3.one;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
		t.localPosition = new Vector3(0f, -mBottom - b.max.y, t.localPosition.z);
		mBottom += b.size.y + itemSpace;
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
		mBottom = 0f;
		dragPanel.ResetPosition();
	}
}
