// Stand-in for NGUI 2.x (UI toolkit, not rebuilt): NGUITools hierarchy helpers and NGUIMath widget bounds.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
			if (w.depth > depth) depth = w.depth;
		T widget = AddChild(go).AddComponent<T>();
		widget.gameObject.name = typeof(T).Name;
		widget.depth = depth + 1;
		return widget;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		// One that an ancestor holds wins over the blank one a placeholder on the way would answer.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] held = t.GetComponents<T>();
			if (held.Length > 0) return held[0];
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if ((cam.cullingMask & mask) != 0) return cam;
		// When no camera's culling mask includes the layer, this stub returns
		// UICamera.currentCamera, while NGUI's FindCameraForLayer returns null in that case.
		return UICamera.currentCamera;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Calls func on receiver, or (scene wiring being absent) on this object and its parents.
	internal static void Notify(GameObject self, GameObject receiver, string func, object arg)
	{
		if (string.IsNullOrEmpty(func)) return;
		if (receiver != null) receiver.SendMessage(func, arg, SendMessageOptions.DontRequireReceiver);
		else self.SendMessageUpwards(func, arg, SendMessageOptions.DontRequireReceiver);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
	}
}

public static class NGUIMath
{
	// Widget rectangles use pivotOffset as callers expect: x in [-1, 0] from the left, y in [0, 1] from the top.
	static void WidgetCorners(UIWidget w, Vector3[] corners)
	{
		Vector2 size = w.relativeSize;
		Vector2 off = w.pivotOffset;
		float cx = (off.x + 0.5f) * size.x, cy = (off.y - 0.5f) * size.y;
		float hx = size.x * 0.5f, hy = size.y * 0.5f;
		Transform t = w.cachedTransform;
		corners[0] = t.TransformPoint(new Vector3(cx - hx, cy - hy, 0f));
		corners[1] = t.TransformPoint(new Vector3(cx - hx, cy + hy, 0f));
		corners[2] = t.TransformPoint(new Vector3(cx + hx, cy - hy, 0f));
		corners[3] = t.TransformPoint(new Vector3(cx + hx, cy + hy, 0f));
	}

	static Bounds WidgetBounds(Transform relativeTo, Transform content)
	{
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		// With no widgets this gives empty bounds at the origin for both the absolute and the
		// relative calls, while NGUI's CalculateAbsoluteWidgetBounds centres them on the
		// transform's world position instead.
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3[] corners = new Vector3[4];
		Bounds b = new Bounds();
		bool first = true;
		foreach (UIWidget w in widgets)
		{
			WidgetCorners(w, corners);
			foreach (Vector3 c in corners)
			{
				Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(c) : c;
				if (first) { b = new Bounds(p, Vector3.zero); first = false; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}

	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return WidgetBounds(null, trans);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return WidgetBounds(trans, trans);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		return WidgetBounds(root, child);
	}

	// No half-pixel shift: the stand-in does not render through Direct3D 9.
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
	{
		return pos;
	}

	// Offset that brings [min, max] inside [areaMin, areaMax], or keeps it covering the area when larger.
	public static Vector3 ConstrainRect(Vector2 min, Vector2 max, Vector2 areaMin, Vector2 areaMax)
	{
		return new Vector3(Constrain(min.x, max.x, areaMin.x, areaMax.x), Constrain(min.y, max.y, areaMin.y, areaMax.y), 0f);
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		if (max - min > areaMax - areaMin)
		{
			if (max < areaMax) return areaMax - max;
			if (min > areaMin) return areaMin - min;
			return 0f;
		}
		if (min < areaMin) return areaMin - min;
		if (max > areaMax) return areaMax - max;
		return 0f;
	}
}
