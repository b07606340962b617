/*
 * Stacks row objects vertically under a UITable and, as the view scrolls, keeps active only the
 * rows that overlap a vertical range. SetContent or Clear resets the layout; SetActiveRows is then
 * called with the top and bottom offsets being shown. CurrentTopVisibleItemIndex and
 * CurrentBottomVisibleItemIndex keep the active window between calls, so each update only switches
 * rows at its two edges.
 */
using System.Collections.Generic;
using UnityEngine;

public class RowOptimizedTable : MonoBehaviour
{
	public UITable ItemsRoot;

	public float RowHeight;

	private float CurrentY;

	private int ItemNum;

	private int CurrentTopVisibleItemIndex;

	private int CurrentBottomVisibleItemIndex;

	private void Start()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Destroys the old rows, then places each non-null object directly below the previous one by
	/// its measured height; every row starts active.
	/// </summary>
	public void SetContent(List<GameObject> objects)
	{
		Clear();
		CurrentY = 0f;
		foreach (GameObject obj in objects)
		{
			if (obj != null)
			{
				AddItem(obj);
			}
		}
		RepositionGrids();
		CurrentTopVisibleItemIndex = 0;
		CurrentBottomVisibleItemIndex = ItemNum - 1;
	}

	private void AddItem(GameObject itemView)
	{
		itemView.transform.parent = ItemsRoot.transform;
		itemView.transform.localScale = Vector3.one;
		itemView.transform.localPosition = new Vector3(0f, 0f - CurrentY, 0f);
		CurrentY += NGUIMath.CalculateRelativeWidgetBounds(itemView.transform).size.y;
		ItemNum++;
	}

	private void RepositionGrids()
	{
		ActivateIAllGrids();
		ItemsRoot.repositionNow = true;
	}

	private void ActivateIAllGrids()
	{
		List<Transform> children = ItemsRoot.children;
		foreach (Transform item in children)
		{
			item.gameObject.SetActive(true);
		}
		CurrentTopVisibleItemIndex = 0;
		CurrentBottomVisibleItemIndex = ItemNum - 1;
	}

	/// <summary>
	/// Walks down in RowHeight steps to the first row whose span reaches topY, then on to the last
	/// reaching botY; RowHeight 50, topY 120 and botY 260 give rows 2 to 5. An unset RowHeight is
	/// measured from the first two rows. An inverted range leaves the indices as passed; fewer than
	/// two rows give 0 and 0.
	/// </summary>
	private void CalcVisibleRows(float topY, float botY, ref int topIdx, ref int botIdx)
	{
		if (topY >= botY)
		{
			return;
		}
		List<Transform> children = ItemsRoot.children;
		int count = children.Count;
		if (count < 2)
		{
			topIdx = 0;
			botIdx = 0;
			return;
		}
		if (RowHeight <= 0f)
		{
			Transform firstRow = children[0];
			Transform secondRow = children[1];
			Bounds firstBounds = NGUIMath.CalculateRelativeWidgetBounds(firstRow);
			Bounds secondBounds = NGUIMath.CalculateRelativeWidgetBounds(secondRow);
			RowHeight = System.Math.Abs(firstBounds.min.y - secondBounds.min.y);
		}
		topIdx = (botIdx = 0);
		float y = 0f;
		int rowIndex = 0;
		if (y < topY)
		{
			do
			{
				y += RowHeight;
				rowIndex++;
			}
			while (y < topY && rowIndex < count);
			topIdx = rowIndex - 1;
			botIdx = rowIndex - 1;
		}
		if (y < botY && rowIndex < count)
		{
			do
			{
				y += RowHeight;
				rowIndex++;
			}
			while (y < botY && rowIndex < count);
			botIdx = rowIndex - 1;
		}
	}

	/// <summary>
	/// After clamping to the child count, moves each edge one row at a time, activating rows the
	/// window grows into and deactivating rows it leaves.
	/// </summary>
	public void SetActiveRows(float topY, float botY)
	{
		int topIdx = 0;
		int botIdx = 0;
		CalcVisibleRows(topY, botY, ref topIdx, ref botIdx);
		List<Transform> children = ItemsRoot.children;
		int count = children.Count;
		if (topIdx < 0)
		{
			topIdx = 0;
		}
		if (botIdx >= count)
		{
			botIdx = count - 1;
		}
		if (topIdx != CurrentTopVisibleItemIndex)
		{
			while (topIdx < CurrentTopVisibleItemIndex)
			{
				CurrentTopVisibleItemIndex--;
				children[CurrentTopVisibleItemIndex].gameObject.SetActive(true);
			}
			while (topIdx > CurrentTopVisibleItemIndex)
			{
				children[CurrentTopVisibleItemIndex].gameObject.SetActive(false);
				CurrentTopVisibleItemIndex++;
			}
		}
		if (botIdx != CurrentBottomVisibleItemIndex)
		{
			while (botIdx < CurrentBottomVisibleItemIndex)
			{
				children[CurrentBottomVisibleItemIndex].gameObject.SetActive(false);
				CurrentBottomVisibleItemIndex--;
			}
			while (botIdx > CurrentBottomVisibleItemIndex)
			{
				CurrentBottomVisibleItemIndex++;
				children[CurrentBottomVisibleItemIndex].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the children are also detached at once
	/// to leave the table empty for new rows.
	/// </summary>
	public void Clear()
	{
		ItemNum = 0;
		CurrentY = 0f;
		int childCount = ItemsRoot.transform.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			Transform child = ItemsRoot.transform.GetChild(i);
			Object.Destroy(child.gameObject);
		}
		ItemsRoot.transform.DetachChildren();
	}
}
