/*
 * The phone's native chat bar (input line, send and toggle buttons) that the chat panel drives.
 * This build has no native bar: text is typed into the panel's NGUI input instead, so the bar's
 * looks and input settings have nothing to act on, but for its length limit, which that input
 * keeps. What remains is its toggle: once the bar has been shown, tweenToToggle reports the end of
 * its toggle animation to the action handler, as the native bar does.
 */
using System.Collections;
using UnityEngine;
using ValnoVia.Core;

public static class KChatBarMgr
{
	public static bool DefaultToggle;

	private static IActionHandler mHandler;
	private static bool mShown;
	private static float mToggleTime;

	public static void setAcitionHandler(IActionHandler handler)
	{
		mHandler = handler;
	}

	public static void showChatBar(bool toggled)
	{
		mShown = true;
	}

	public static void closeChatBar()
	{
		mShown = false;
	}

	/// <summary>
	/// time is how long the toggle animation runs, inputWidthPercent the input's share of the bar.
	/// </summary>
	public static void setToggleParams(bool enable, float time, float inputWidthPercent)
	{
		mToggleTime = time;
	}

	public static void tweenToToggle(bool toggled)
	{
		if (mShown && mHandler != null)
		{
			Coroutines.Run(ToggleEnd(toggled));
		}
	}

	private static IEnumerator ToggleEnd(bool toggled)
	{
		yield return new WaitForSeconds(mToggleTime);
		if (mHandler != null)
		{
			mHandler.handleAction("kchat_ac_toggle_tween_end", toggled, null);
		}
	}

	public static void setChatType(string type)
	{
	}

	public static void setHideKeyBoardWhileTouchOut(bool hide)
	{
	}

	public static void SetMaxChars(int max)
	{
		KBChatMediator chat = mHandler as KBChatMediator;
		if (chat != null)
		{
			chat.chatPanel.input.maxChars = max;
		}
	}

	public static void setInputEnable(bool enable)
	{
	}

	public static void SetHint(string hint)
	{
	}

	public static void SetText(string text)
	{
	}

	public static void setSendButtonText(string text)
	{
	}

	public static void setSize(int width, int height)
	{
	}

	public static void setButtonEanble(string tag, bool enable)
	{
	}
}
