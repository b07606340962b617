// Stand-in for NGUI 2.x (UI toolkit, not rebuilt): tweens advance linearly with Time.deltaTime in Update,
// apply their value, and when they reach their end switch off and send callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong, PingPongOnce }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public string callWhenFinished;
	GameObject mReceiver;
	float mFactor;
	float mDirection = 1f;
	float mDelayLeft;
	bool mStarted;
	bool mBounced;

	public GameObject eventReceiver { get { return mReceiver; } set { mReceiver = value; } }
	public float tweenFactor { get { return mFactor; } }

	protected void Update()
	{
		if (!mStarted) { mStarted = true; mDelayLeft = delay; }
		if (mDelayLeft > 0f) { mDelayLeft -= Time.deltaTime; return; }
		float f = mFactor + (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			mFactor = f - Mathf.Floor(f);
			OnUpdate(mFactor, false);
			return;
		}
		if (style == Style.PingPong || (style == Style.PingPongOnce && !mBounced))
		{
			if (f > 1f) { f = 2f - f; mDirection = -mDirection; mBounced = true; }
			else if (f < 0f) { f = -f; mDirection = -mDirection; mBounced = true; }
		}
		bool finished = style != Style.PingPong && (mDirection > 0f ? f >= 1f : f <= 0f)
			&& (style == Style.Once || mBounced);
		mFactor = Mathf.Clamp01(f);
		OnUpdate(mFactor, finished);
		if (!finished) return;
		enabled = false;
		if (mReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			mReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		mBounced = false;
		enabled = true;
	}

	public void Toggle()
	{
		// Only the direction flips here, while NGUI's Toggle picks it from the factor: backward
		// when the factor is above 0, forward at 0.
		mDirection = -mDirection;
		mBounced = false;
		enabled = true;
	}

	// Back to the end the tween starts from in its current direction.
	public void Reset()
	{
		Restart(mDirection < 0f ? 1f : 0f);
	}

	// Snaps to a point of the tween without animating or notifying.
	public void JumpTo(float factor)
	{
		mFactor = Mathf.Clamp01(factor);
		OnUpdate(mFactor, false);
		enabled = false;
	}

	public void ResetToBegin()
	{
		Restart(0f);
	}

	void Restart(float factor)
	{
		mStarted = false;
		mBounced = false;
		mFactor = factor;
		OnUpdate(factor, false);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		// style is left as it was, while NGUI's Begin also resets it to Once along with the fields
		// cleared below.
		comp.duration = duration;
		comp.mDirection = 1f;
		comp.mFactor = 0f;
		comp.mStarted = false;
		comp.mBounced = false;
		comp.mReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		position = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from * (1f - factor) + to * factor;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		// Only a UIWidget on this object is read or written, giving white when there is none,
		// while NGUI's TweenColor also drives a Light or a renderer's material.
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return comp;
	}
}
