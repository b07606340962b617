/*
 * Shared constants: loading-progress checkpoints that rise through the startup steps, and short
 * action names used as identifiers for quitting, finished loading and dialog buttons.
 */
using UnityEngine;

public class GameConstant
{
	   //Resource Loading percent
	public const int LOAD_PERCENT_MAINSCENE = 50;
	public const int LOAD_PERCENT_GETURL = 60;
	public const int LOAD_PERCENT_GETTIME = 65;
	public const int LOAD_PERCENT_PRE_SIGN_UP_OK = 70;
	
	public const int LOAD_PERCENT_PRE_GDS_STRING_OK = 101;

	public const string AC_QUIT_OPERATION = "ac_quit_op";
	public const string AC_LOADING_FINISHED = "loading_finished";

	public const string AC_CLOSE = "ac_close";
	public const string AC_CANCEL = "ac_cancel";
	public const string AC_OK = "ac_ok";
}
