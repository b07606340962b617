// Stand-in for NGUI 2.x (UI toolkit, not rebuilt): input state (UICamera) and the controls that answer the
// OnClick/OnPress/... messages an object receives: event listeners, button messages, image buttons,
// checkboxes (with radio groups), inputs, popup lists, sliders and scroll bars.
// A control whose eventReceiver is not set sends its message to its own object and parents
// (scenes, which would set the receiver, are not loaded).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class has no Update, so nothing here raycasts or sends OnClick, OnPress or the other
/// messages; NGUI's UICamera does this each frame.
/// </summary>
public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	// What the last touch hit (UnityEngine.RaycastHit is not in the engine stand-in; callers read point and collider).
	public struct Hit
	{
		public Vector3 point;
		public Collider collider;
	}

	static Camera mCamera;
	static GameObject mSelected;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Hit lastHit;
	public static GameObject hoveredObject;

	/// <summary>
	/// When unset, this gives Camera.main, unlike NGUI, where currentCamera is a plain field that
	/// stays null until an event is handled.
	/// </summary>
	public static Camera currentCamera { get { return mCamera != null ? mCamera : Camera.main; } set { mCamera = value; } }
	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	// Selecting sends OnSelect(false) to the previous object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}

	protected void Awake()
	{
		if (mCamera == null) mCamera = cachedCamera;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public object parameter;
	public VoidDelegate onSubmit;
	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public VectorDelegate onDrag;

	public void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	public void OnClick() { if (onClick != null) onClick(gameObject); }
	public void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	public void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	public void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	public void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	public void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	[SerializeField] GameObject mTarget;

	public GameObject target { get { return mTarget; } set { mTarget = value; } }

	public void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	public void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Send(); }
	public void OnHover(bool isOver) { if (trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut)) Send(); }
	public void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = mTarget != null ? mTarget : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIForwardEvents : MonoBehaviour
{
	[SerializeField] GameObject mTarget;

	public GameObject target { get { return mTarget; } set { mTarget = value; } }

	/// <summary>
	/// Here every event goes to the target whenever one is set; NGUI's UIForwardEvents forwards
	/// only the events whose own flag is switched on, and all are off by default.
	/// </summary>
	public void OnClick() { Forward("OnClick", null); }
	public void OnDoubleClick() { Forward("OnDoubleClick", null); }
	public void OnHover(bool isOver) { Forward("OnHover", isOver); }
	public void OnPress(bool isPressed) { Forward("OnPress", isPressed); }
	public void OnSelect(bool selected) { Forward("OnSelect", selected); }
	public void OnDrag(Vector2 delta) { Forward("OnDrag", delta); }

	void Forward(string func, object arg)
	{
		if (mTarget == null) return;
		if (arg == null) mTarget.SendMessage(func, SendMessageOptions.DontRequireReceiver);
		else mTarget.SendMessage(func, arg, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// The body is empty, so nothing scales; NGUI's UIButtonScale tweens its target's scale on hover
/// and press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public bool makePixelPerfect;
	[SerializeField] bool mEnabled = true;
	bool mPressed;

	public bool isPressed { get { return mPressed; } }

	// Turns the collider (the object's ability to be clicked) on or off with the button.
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			UpdateImage();
		}
	}

	public virtual void OnPress(bool pressed)
	{
		mPressed = pressed;
		UpdateImage();
	}

	public virtual void UpdateImage()
	{
		if (target == null) return;
		if (!mEnabled) target.spriteName = disabledSprite;
		else if (mPressed) target.spriteName = pressedSprite;
		else target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
		if (makePixelPerfect) target.MakePixelPerfect();
	}
}

public class UICheckbox : MonoBehaviour
{
	public static UICheckbox current;

	public UILabel text;
	public string functionName = "OnActivate";
	GameObject mReceiver;
	Transform mRadioRoot;
	[SerializeField] bool mChecked;

	public bool startsChecked;

	public GameObject eventReceiver { get { return mReceiver; } set { mReceiver = value; } }
	public Transform radioButtonRoot { get { return mRadioRoot; } set { mRadioRoot = value; } }
	public bool isChecked { get { return mChecked; } set { Set(value); } }

	// As NGUI's, one that starts checked tells its receiver so at its Start.
	void Start()
	{
		if (!startsChecked) return;
		mChecked = false;
		Set(true);
	}

	// Shows the state without notifying anyone.
	public bool SetCheckSprite { set { mChecked = value; } }

	public void OnClick()
	{
		if (enabled) isChecked = mRadioRoot != null || !mChecked;
	}

	void Set(bool state)
	{
		if (mChecked == state) return;
		if (state && mRadioRoot != null)
		{
			foreach (UICheckbox other in mRadioRoot.GetComponentsInChildren<UICheckbox>(true))
				if (other != this && other.mRadioRoot == mRadioRoot) other.Set(false);
		}
		mChecked = state;
		UICheckbox prev = current;
		current = this;
		NGUITools.Notify(gameObject, mReceiver, functionName, state);
		current = prev;
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public int maxChars;
	public string functionName = "OnSubmit";
	GameObject mReceiver;
	[SerializeField] string mText = "";
	[SerializeField] string mDefaultText = "";

	public GameObject eventReceiver { get { return mReceiver; } set { mReceiver = value; } }

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateLabel(); }
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	// As NGUI's, the text is capped at maxChars.
	void UpdateLabel()
	{
		if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
		if (label != null) label.text = mText.Length > 0 ? mText : mDefaultText;
	}

	// What pressing Return does: the receiver's functionName gets the text.
	public void Submit()
	{
		UIInput prev = current;
		current = this;
		NGUITools.Notify(gameObject, mReceiver, functionName, mText);
		current = prev;
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public string functionName = "OnSelectionChange";
	GameObject mReceiver;
	[SerializeField] string mSelection;
	bool mOpen;

	public GameObject eventReceiver { get { return mReceiver; } set { mReceiver = value; } }
	public bool isOpen { get { return mOpen; } }

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			UIPopupList prev = current;
			current = this;
			NGUITools.Notify(gameObject, mReceiver, functionName, value);
			current = prev;
		}
	}

	/// <summary>
	/// This only flips isOpen and shows no list, so the selection changes only through its setter;
	/// NGUI builds a list of the items that the player can click.
	/// </summary>
	public void OnClick() { mOpen = enabled && !mOpen; }
	public void OnSelect(bool isSelected) { if (!isSelected) mOpen = false; }
}

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public string functionName = "OnSliderChange";
	GameObject mReceiver;
	[SerializeField] float mValue = 1f;

	public GameObject eventReceiver { get { return mReceiver; } set { mReceiver = value; } }

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UISlider prev = current;
			current = this;
			NGUITools.Notify(gameObject, mReceiver, functionName, v);
			current = prev;
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mValue;

	/// <summary>
	/// The setter only stores the clamped value; NGUI's scroll bar also redraws its foreground and
	/// calls its onChange delegate.
	/// </summary>
	public float scrollValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
