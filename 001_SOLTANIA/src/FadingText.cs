/*
 * Drives a label's alpha from mAlpha on every frame and replays an animation whenever new text is
 * shown.
 */
using UnityEngine; 
using PrideRo;

public class FadingText : MonoBehaviour {
	public Animation ani;
	public UILabel lb;
	public float mAlpha;

	private void Awake()
	{

	}
	// Update is called once per frame
	private void Update () 
	{
		SetAlpha(mAlpha);
	}

	private void SetAlpha(float v)
	{
		if(lb != null)
		{
			Color color = lb.color;
			color.a = v;
			lb.color = color;
		}
	}

	public void SetContext(object o)
	{
		Utils.SetLabel(lb, o);
	}

	public void PlayAni(object ctx, Color color)
	{
		Utils.SetLabel(lb, ctx);
		// Only this color's RGB lasts, because Update overwrites its alpha with mAlpha on the next
		// frame.
		lb.color = color;
		ani.Rewind();
		ani.Play();
	}
}
