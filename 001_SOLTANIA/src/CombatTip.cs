/*
 * Tutorial tip that shows sample dot, hand and correct-dot images and masks the screen while open.
 * When OK is pressed, it hides itself, lifts the mask and runs the callback set by its caller.
 */
using System;
using UnityEngine;

public class CombatTip : MonoBehaviour
{
	public GameObject buttonOk;

	public EXT_UITexture dot1;

	public EXT_UITexture dot2;

	public EXT_UITexture dot3;

	public EXT_UITexture dot4;

	public EXT_UITexture dotShrink;

	public EXT_UITexture hand;

	public EXT_UITexture correct;

	/// <summary>
	/// Read only when OK is pressed, so a caller may assign it after show().
	/// </summary>
	public Action okayCallback;

	private void Start()
	{
		UIEventListener.Get(buttonOk).onClick = onOkClicked;
		dot1.setTexturePath("UI/dotGrayScale");
		// Sample dots are drawn half transparent.
		dot1.alpha = 0.5f;
		dot2.setTexturePath("UI/dotGrayScale");
		dot2.alpha = 0.5f;
		dot3.setTexturePath("UI/dotGrayScale");
		dot3.alpha = 0.5f;
		dot4.setTexturePath("UI/dotGrayScale");
		dot4.alpha = 0.5f;
		dotShrink.setTexturePath("UI/dotGrayScale");
		correct.setTexturePath("UI/dotBlue");
		hand.setTexturePath("UI/hand");
	}

	public void show()
	{
		MainContainer.ShowScreenMask(true, false);
		base.gameObject.SetActive(value: true);
	}

	private void onOkClicked(GameObject go)
	{
		base.gameObject.SetActive(value: false);
		MainContainer.ShowScreenMask(false, false);
		if (okayCallback != null)
		{
			okayCallback();
		}
	}

	private void Update()
	{
	}
}
