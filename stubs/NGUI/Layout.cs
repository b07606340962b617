// Stand-in for NGUI 2.x (UI toolkit, not rebuilt): grids lay their children out in cells, tables only report
// (their layout needs real widget sizes); draggable panels move their contents against the panel's clip range.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	/// <summary>
	/// There is no Start here, so children are placed only by repositionNow or a Reposition call;
	/// NGUI's grid also places them once at Start.
	/// </summary>
	protected void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		RepositionComparasion(sorted ? (Comparison<Transform>)((a, b) => string.CompareOrdinal(a.name, b.name)) : null);
	}

	public void RepositionComparasion(Comparison<Transform> comparison)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (comparison != null) list.Sort(comparison);
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;
	public OnReposition onReposition;

	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			for (int i = 0; i < transform.childCount; ++i)
			{
				Transform t = transform.GetChild(i);
				if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
			}
			if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			return list;
		}
	}

	protected void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		if (onReposition != null) onReposition();
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	public bool enableDrag = true;
	public bool repositionClipping;
	public float ClipX;
	bool mPressed;
	bool mHasBounds;
	Bounds mBounds;

	public bool isPressDown { get { return mPressed; } }

	public UIPanel panel
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	// Bounds of the contents in the panel's space, unless the caller has fixed them.
	public Bounds bounds
	{
		get { return mHasBounds ? mBounds : NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
		set { mBounds = value; mHasBounds = true; }
	}

	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (!pressed) RestrictWithinBounds(false);
	}

	public void Drag()
	{
		if (!enableDrag) return;
		// This moves by the raw touch delta times scale and stops on release; NGUI's panel
		// projects the touch onto a plane and keeps moving with momentum.
		Vector2 d = UICamera.currentTouch.delta;
		MoveRelative(new Vector3(d.x * scale.x, d.y * scale.y, 0f));
	}

	public void Scroll(float delta)
	{
		if (!enableDrag) return;
		MoveRelative(new Vector3(-delta * scale.x, -delta * scale.y, 0f));
	}

	// Moves the contents; the clip range moves the other way so the visible window stays put.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		Vector4 cr = p.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		p.clipRange = cr;
	}

	// Puts the top-left of the contents at the top-left of the clip range.
	public void ResetPosition()
	{
		UIPanel p = panel;
		if (p.clipping == UIDrawCall.Clipping.None) return;
		Bounds b = bounds;
		Vector4 cr = p.clipRange;
		float dx = scale.x != 0f ? cr.x - cr.z * 0.5f - b.min.x : 0f;
		float dy = scale.y != 0f ? cr.y + cr.w * 0.5f - b.max.y : 0f;
		MoveRelative(new Vector3(dx, dy, 0f));
	}

	/// <summary>
	/// instant is ignored and the contents jump at once; with instant false, NGUI springs them back
	/// over several frames.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p.clipping == UIDrawCall.Clipping.None) return false;
		Bounds b = bounds;
		Vector3 offset = p.CalculateConstrainOffset(b.min, b.max);
		if (offset.sqrMagnitude < 0.0001f) return false;
		MoveRelative(offset);
		return true;
	}

	public void ResetScrollBar()
	{
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	UIDraggablePanel mPanel;

	public UIDraggablePanel draggablePanel
	{
		get { return mPanel != null ? mPanel : (mPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject)); }
		set { mPanel = value; }
	}

	public void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	public void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag();
	}

	public void OnScroll(float delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Scroll(delta);
	}
}

/// <summary>
/// The body is empty, so nothing moves toward a target position, unlike NGUI's SpringPosition.
/// </summary>
public class SpringPosition : MonoBehaviour
{
}
