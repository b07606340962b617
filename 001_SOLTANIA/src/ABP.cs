/*
 * Helpers for action points (AP) and battle points (BP): the countdown text, and the check made
 * before an AP or BP refill item is used.
 */
public class ABP
{
	/// <summary>
	/// Seconds as hours:minutes:seconds, e.g. 5400 gives "01:30:00"; below 0 counts as 0.
	/// </summary>
	public static string ComputeTimeString(int seconds)
	{
		if (seconds < 0)
			seconds = 0;
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	public static void TryToUseAPItem(bool bForce, bool bTipWhenFull, ConfirmCallback callBack, bool ignoreMask)
	{
		TryToUseItem("AP", bForce, bTipWhenFull, callBack, ignoreMask);
	}

	public static void TryToUseBPItem(bool bForce, bool bTipWhenFull, ConfirmCallback callBack, bool ignoreMask)
	{
		TryToUseItem("BP", bForce, bTipWhenFull, callBack, ignoreMask);
	}

	/// <summary>
	/// Answers callBack true, unless the points are already full and bForce is not set: then it
	/// answers false, after showing the "full" tip when bTipWhenFull is set.
	/// </summary>
	private static void TryToUseItem(string type, bool bForce, bool bTipWhenFull, ConfirmCallback callBack, bool ignoreMask)
	{
		PlayerInfoProxy proxy = PlayerInfoProxy.Instance();
		bool full = !bForce && proxy != null && proxy.data != null && proxy.IsItemFull(type);
		if (full && bTipWhenFull)
		{
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString(proxy.GetItemFullStringKey(type)), string.Empty,
				ConfirmationVO.BUTTON_OK, null, ignoreMask);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
		}
		if (callBack != null)
			callBack(!full);
	}
}
