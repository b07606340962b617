/*
 * The iPhone's native text field that IosNativeInput lays over an NGUI input while it is selected.
 * This build has no native keyboard, so the field is kept here: it exists between init and
 * destroy, holds its text (cut to the maximum length) and never reports keyboard events.
 */
public static class TextField
{
	private static bool mEnable;
	private static bool mActive;
	private static string mText = string.Empty;
	private static int mMaxChars;

	public static bool enable
	{
		get { return mEnable; }
	}

	public static void init()
	{
		mEnable = true;
		mText = string.Empty;
	}

	public static void destroy()
	{
		mEnable = false;
		mActive = false;
	}

	public static bool active()
	{
		return mEnable && mActive;
	}

	public static void setActive(bool isActive)
	{
		mActive = isActive;
	}

	public static string text()
	{
		return mText;
	}

	public static void setText(string str)
	{
		mText = str ?? string.Empty;
		if (mMaxChars > 0 && mText.Length > mMaxChars)
		{
			mText = mText.Substring(0, mMaxChars);
		}
	}

	public static void setMaxChars(int max)
	{
		mMaxChars = max;
		setText(mText);
	}

	// Placement, font and keyboard settings only matter to an on-screen field, which there is none of.
	public static void setFrame(float x, float y, float width, float height)
	{
	}

	public static void setFontSize(float size)
	{
	}

	public static void setKeyReturnType(int type)
	{
	}

	public static void setAutoHideAfterDone(bool autoHide)
	{
	}

	public static float keyboardHeight()
	{
		return 0f;
	}

	public static bool keyboardWillShow()
	{
		return false;
	}

	public static bool keyboardWillHide()
	{
		return false;
	}

	public static bool keyboardActionDone()
	{
		return false;
	}
}
