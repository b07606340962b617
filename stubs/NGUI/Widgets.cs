// Stand-in for NGUI 2.x (UI toolkit, not rebuilt): widgets keep their state (text, colour, sprite, texture);
// nothing is drawn. UIFont measures text in font-relative units, UIPanel keeps its clip range, UIRoot broadcasts.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	[SerializeField] Material mMaterial;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Transform cachedTransform { get { return transform; } }
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && color.a > 0.001f; } }
	public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// x: 0 left, -0.5 centre, -1 right; y: 0 top, 0.5 middle, 1 bottom.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)pivot;
			return new Vector2(-0.5f * (p % 3), 0.5f * (p / 3));
		}
	}

	/// <summary>
	/// Empty in this stub, while NGUI's UIWidget rounds the local position to whole units and the
	/// local scale's x and y, and sets the scale's z to 1.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public int lineWidth;
	public bool password;
	[SerializeField] string mText = "";
	UIFont mFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	/// <summary>
	/// With no font assigned, this stub creates and keeps a shared default UIFont, while NGUI's
	/// getter returns null.
	/// </summary>
	public UIFont font { get { return mFont != null ? mFont : (mFont = UIFont.Default); } set { mFont = value; } }

	public override Vector2 relativeSize
	{
		get
		{
			Vector2 size = font.CalculatePrintedSize(mText, false, UIFont.SymbolStyle.None);
			return new Vector2(Mathf.Max(size.x, 1f), Mathf.Max(size.y, 1f));
		}
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public string spriteName;
	[SerializeField] Type mType;
	UIAtlas mAtlas;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public virtual Type type { get { return mType; } set { mType = value; } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (material != null ? material.mainTexture : null); }
		set { mTexture = value; if (material != null) material.mainTexture = value; }
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	static UIFont mDefault;
	public int size = 24;

	internal static UIFont Default
	{
		get
		{
			if (mDefault == null) mDefault = new GameObject("UIFont").AddComponent<UIFont>();
			return mDefault;
		}
	}

	// Size in multiples of the font size: half a line height per character, one unit per line.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		// encoding and symbolStyle are ignored here, so colour tags count as characters, while
		// NGUI's version skips them when encoding is on.
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
		return new Vector2(longest * 0.5f, lines.Length);
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;

	public Transform cachedTransform { get { return transform; } }

	public static UIPanel Find(Transform trans, bool createIfMissing)
	{
		UIPanel panel = null;
		for (Transform t = trans; t != null && panel == null; t = t.parent) panel = t.GetComponent<UIPanel>();
		// The panel is added to trans itself, while NGUI adds it to the topmost ancestor, and only
		// when trans has a parent.
		if (panel == null && createIfMissing && trans != null) panel = trans.gameObject.AddComponent<UIPanel>();
		return panel;
	}

	public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
	{
		if (clipping == UIDrawCall.Clipping.None) return false;
		Vector3 offset = CalculateConstrainOffset(targetBounds.min, targetBounds.max);
		if (offset.sqrMagnitude < 0.0001f) return false;
		target.localPosition += offset;
		targetBounds.center += offset;
		return true;
	}

	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector2 half = new Vector2(clipRange.z * 0.5f, clipRange.w * 0.5f);
		Vector2 center = new Vector2(clipRange.x, clipRange.y);
		return NGUIMath.ConstrainRect(min, max, center - half, center + half);
	}
}

public class UIRoot : MonoBehaviour
{
	static List<UIRoot> mRoots = new List<UIRoot>();
	const int ManualHeight = 640;

	// Size of the screen in UI units: a fixed height, the width following the aspect ratio.
	public static int screenHeight { get { return ManualHeight; } }
	public static int screenWidth { get { return Screen.height > 0 ? Mathf.RoundToInt(ManualHeight * (float)Screen.width / Screen.height) : 960; } }

	protected void Awake() { mRoots.Add(this); }
	protected void OnDestroy() { mRoots.Remove(this); }

	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in mRoots.ToArray())
			if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	public static void Broadcast(string funcName, object param)
	{
		foreach (UIRoot root in mRoots.ToArray())
			if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}
