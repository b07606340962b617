/*
 * Inspects every server reply through a callback it installs on DServerConnection, passing shared
 * chat info, player info and new items to the rest of the game and turning failures into error
 * notifications. It also reports client errors to the server and, by default, asks the game to
 * restart.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;

public class ServerProxy : Proxy
{
	public new const string NAME = "ServerProxy";

	private static DServerConnection serverConnection;

	public static PlayerInfo playerInfo;

	public ServerProxy()
		: base("ServerProxy")
	{
		// Assigning the callback replaces any earlier one, so only the most recently constructed
		// ServerProxy sees replies.
		DServerConnection.instance.connectSuccessCallBack = connectSuccessCallBack;
	}

	/// <summary>
	/// Returns the reply's success flag, with these exceptions. Signin returns true early. A
	/// failure with code 10000 or lower sends result_error and returns false. A failure from one of
	/// the listed actions returns true without a popup. An exception is reported as type "103" and
	/// returns false. Example: a failure with code 20000 on any other action shows no popup and
	/// returns false.
	/// </summary>
	public bool connectSuccessCallBack(object obj)
	{
		bool result = true;
		try
		{
			BaseVO baseVO = obj as BaseVO;
			result = baseVO.success;
			if (baseVO.chatInfo != null)
			{
				HDebug.Log(".....ServerProxy PlayerInfo ChatInfo");
				ApplicationVO.chatInfo = baseVO.chatInfo;
				SendNotification("chat_sign_msg_updated");
			}
			if (baseVO.playerInfo != null)
			{
				playerInfo = baseVO.playerInfo;
				SendNotification("userInfoUpdate", baseVO.playerInfo);
			}
			// Signin replies skip the track, tip, item and error handling below; chat and player
			// info have already been applied.
			if (baseVO.action == "UserService.signin")
			{
				return true;
			}
			if (baseVO.track != null)
			{
				SendNotification("game_track", baseVO);
			}
			if (baseVO.tip != null && baseVO.tip.Length > 0)
			{
				SendNotification("server_msg_to_client", baseVO.tip);
			}
			if (baseVO.items_new != null && baseVO.items_new.Length > 0)
			{
				ItemProxy obj2 = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
				obj2.UpdateItemList(baseVO.items_new);
			}
			if (!baseVO.success)
			{
				if (baseVO.code <= 10000)
				{
					SendNotification("result_error", baseVO);
					return false;
				}
				if (baseVO.action == "UserService.signupPrivetor" || baseVO.action == "UserService.loginPrivetor" || baseVO.action == "ArenaService.enterSmallArena" || baseVO.action.Contains("MessageService.getMsg") || baseVO.action.Contains("BIService") || baseVO.action == "UserService.changeName" || baseVO.action == "CastleService.garrison")
				{
					return true;
				}
				if (baseVO.code != 20000)
				{
					SendNotification("result_error_pop", baseVO);
				}
				if (baseVO.code == 10199)
				{
					SendNotification("fte_break_current_stage");
				}
			}
		}
		catch (Exception e)
		{
			ReportClientException(e, "103");
			result = false;
		}
		return result;
	}

	public static void ReportClientException(Exception e, string type, bool bNeedRestart = true)
	{
		ReportClientError(e.Message + e.StackTrace, type, bNeedRestart);
	}

	public static void ReportClientError(string msg, string type, bool bNeedRestart = true)
	{
		// For types 101–103, the last raw response data is appended to the message when it exists.
		if (type == "101" || type == "103" || type == "102")
		{
			if (DServerConnection.lastWWWData != null)
			{
				msg += DServerConnection.lastWWWData;
			}
		}
		// The report itself sends ignoreRetry and reportErrorToServer set to "false".
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "GameService.clientError" },
			{ "msg", msg },
			{ "type", type },
			{ "ignoreRetry", "true" },
			{ "reportErrorToServer", "false" },
			{ "version", Versions.game_version }
		};
		HDebug.Log("==== Report client Error:====\n" + msg);
		DServerConnection.instance.Post<ErrorVO>("api/game/clienterror.php", dic, _errorReport_complteHandler);
		if (bNeedRestart)
		{
			ApplicationFacade.Instance.SendNotification("restart_game", DataStr.getString("error.fatal", type));
		}
	}

	protected static void _errorReport_complteHandler(ErrorVO vo)
	{
	}
}
