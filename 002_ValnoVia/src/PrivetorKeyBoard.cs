/*
 * Static bridge from C# to a Java keyboard manager on Android. Each method forwards its arguments
 * by method name to the object returned by the Java class's static getInstance. On other platforms
 * every call does nothing, and getKeyBoardString returns an empty string. The constants give IME
 * action codes and alignment bit masks for the imeOption and align arguments.
 */
using UnityEngine;

public class PrivetorKeyBoard {
    
    /// <summary>
    /// Chained so the codes run 1 through 6: NONE 1, GO 2, SEARCH 3, SEND 4, NEXT 5, DONE 6, the
    /// same values as Android's EditorInfo IME_ACTION constants.
    /// </summary>
    public static int IME_ACTION_NONE = 1;
    public static int IME_ACTION_GO =  IME_ACTION_NONE + 1;
    public static int IME_ACTION_SEARCH =  IME_ACTION_GO + 1;
    public static int IME_ACTION_SEND =  IME_ACTION_SEARCH + 1;
    public static int IME_ACTION_NEXT =  IME_ACTION_SEND + 1;
    public static int IME_ACTION_DONE =  IME_ACTION_NEXT + 1;

    
    public static int TEXT_ALIGN_LEFT = 0;
    public static int TEXT_ALIGN_CENTER = 0;

    /// <summary>
    /// Each axis uses a 4-bit field: SPECIFIED marks the axis as set, and PULL_BEFORE or PULL_AFTER
    /// pushes toward the start or end; the vertical field sits 4 bits above the horizontal one.
    /// </summary>
    public static int AXIS_SPECIFIED = 0x0001;
    public static int AXIS_PULL_BEFORE = 0x0002;
    public static int AXIS_PULL_AFTER = 0x0004;
    public static int AXIS_CLIP = 0x0008;

    public static int AXIS_X_SHIFT = 0;
    public static int AXIS_Y_SHIFT = 4;

    /// <summary>
    /// Worked values: TOP 0x30 (48), BOTTOM 0x50 (80), LEFT 3, RIGHT 5, CENTER 0x11 (17), FILL 0x77
    /// (119), matching Android's Gravity constants, so they combine with | in the same way.
    /// </summary>
    public static int TOP = ( AXIS_PULL_BEFORE | AXIS_SPECIFIED ) << AXIS_Y_SHIFT;
    public static int BOTTOM = ( AXIS_PULL_AFTER | AXIS_SPECIFIED ) << AXIS_Y_SHIFT;
    public static int LEFT = ( AXIS_PULL_BEFORE | AXIS_SPECIFIED ) << AXIS_X_SHIFT;
    public static int RIGHT = ( AXIS_PULL_AFTER | AXIS_SPECIFIED ) << AXIS_X_SHIFT;
    public static int CENTER_VERTICAL = AXIS_SPECIFIED << AXIS_Y_SHIFT;
    public static int FILL_VERTICAL = TOP | BOTTOM;
    public static int CENTER_HORIZONTAL = AXIS_SPECIFIED << AXIS_X_SHIFT;
    public static int FILL_HORIZONTAL = LEFT | RIGHT;
    public static int CENTER = CENTER_VERTICAL | CENTER_HORIZONTAL;
    public static int FILL = FILL_VERTICAL | FILL_HORIZONTAL;

    public static void openKeyBoard(int px, int py, int width, int height, bool singleLine = true, int align = -1)
    {

        if ( Application.platform == RuntimePlatform.Android ) {
            // Arguments go to the Java method of the same name in this order; Call matches the
            // method by name and argument types at runtime, so changing either breaks the lookup.
            getPrivetorKeyBoardObject().Call("openKeyBoard", px, py, width, height, singleLine, align);
        }
    }

    public static void closeKeyBoard()
    {
		if ( Application.platform == RuntimePlatform.Android ) {
			getPrivetorKeyBoardObject().Call("closeKeyBoard");
		}
    }

    public static void setKeyBoardString(string text, string hint = "")
    {
		if ( Application.platform == RuntimePlatform.Android ) {
			getPrivetorKeyBoardObject().Call("setKeyBoardString", text, hint);
		}
    }

    public static void setColorAndSize(int bgColor, int fontColor, int size)
    {
		if ( Application.platform == RuntimePlatform.Android ) {
			getPrivetorKeyBoardObject().Call("setColorAndSize", bgColor, fontColor, size);
		}
    }

    public static void setImeOptions(int imeOption)
    {
		if ( Application.platform == RuntimePlatform.Android ) {
			getPrivetorKeyBoardObject().Call("setImeOptions", imeOption);
		}
    }

    public static void setInputType(int type)
    {
		if ( Application.platform == RuntimePlatform.Android ) {
			getPrivetorKeyBoardObject().Call("setInputType", type);
		}
    }

    public static void onTest( )
    {

		if ( Application.platform == RuntimePlatform.Android ) {
			getPrivetorKeyBoardObject().Call("onTest");
		}
    }

	public static string getKeyBoardString( )
    {

		if ( Application.platform == RuntimePlatform.Android ) {
			// The generic Call<string> returns the Java result; the other methods discard any
			// result.
			return getPrivetorKeyBoardObject().Call<string>("getKeyBoardString");
		}
		return string.Empty;
    }

    protected static AndroidJavaObject getPrivetorKeyBoardObject() {
        // A new AndroidJavaClass wrapper is made on each call and the object comes from its static
        // getInstance, so no Java reference is cached on the C# side.
        AndroidJavaClass javaClass = new AndroidJavaClass("com.privetor.lab.input.PrivetorKeyBoardMgr");
        return javaClass.CallStatic<AndroidJavaObject>("getInstance");
    }

}
