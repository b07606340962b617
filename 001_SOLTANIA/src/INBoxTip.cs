/// <summary>
/// Inbox button badge that stays hidden until FTEProxy reports stage 0 complete. It then shows the
/// unread mail count, capped at "9+", and plays its animation only while mail is unread. Init
/// applies a count only once, and SetContent ignores negative counts.
/// </summary>
public class InboxTip : UnityEngine.MonoBehaviour
{
	public UITweener ani_inbox;

	public UIImageButton btn_inbox;

	public UILabel lb_num;

	public UISprite sp_num_bg;

	private bool bInited;

	public void SetContent(PlayerInfo pInfo)
	{
		if (!FTEProxy.IsStageComplete(0))
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.gameObject.SetActive(true);
		int newMail = pInfo.newMail;
		if (newMail >= 0)
		{
			this.updateNumber(newMail);
		}
	}

	public void Init(int unread)
	{
		if (!this.bInited)
		{
			this.bInited = true;
			this.updateNumber(unread);
		}
	}

	public void updateNumber(int unread)
	{
		// For example, 12 shows "9+" and 3 shows "3". At 0, the label, background and animation
		// are all turned off.
		PrideRo.Utils.SetLabel(this.lb_num, (unread >= 10) ? "9+" : unread.ToString());
		bool flag = unread > 0;
		this.lb_num.gameObject.SetActive(flag);
		this.sp_num_bg.gameObject.SetActive(flag);
		this.ani_inbox.enabled = flag;
	}
}
