/*
 * Drives one arena entry in a lobby list: SetContent shows its name, player count and remaining
 * time, and schedules doExpire for when that time runs out, which marks the data expired and
 * notifies the lobby. Clicks go to itemClickHandler, and the details button opens a dialog built
 * once in Awake.
 */
using System;
using UnityEngine;

public class ArenaEntrance : MonoBehaviour
{
	public SmallArenaVO data;

	public UILabel lb_name;

	public UILabel lb_downcount;

	public UILabel lb_playerCount;

	public UISprite sp_array;

	public UIImageButton detailBtn;

	private ArenaDetail detailDlg;

	public ArenaDetail detailDlgPrefab;

	public event EventHandler<SimpleEventArgs> itemClickHandler;

	private void Awake()
	{
		this.detailDlg = (UnityEngine.Object.Instantiate(this.detailDlgPrefab) as ArenaDetail);
		this.detailDlg.transform.parent = base.transform;
		this.detailDlg.transform.localScale = Vector3.one;
		this.detailDlg.gameObject.SetActive(false);
	}

	private void OnClick()
	{
		if (this.itemClickHandler != null)
		{
			this.itemClickHandler(this, null);
		}
	}

	public void MarkAsSelected(bool flag)
	{
		this.sp_array.gameObject.SetActive(flag);
	}

	public void doExpire()
	{
		this.data.arenaStatus = 2;
		this.data.downCount = 0;
		ApplicationFacade.Instance.SendNotification("pvp_lobby_entrance_expire_update");
	}

	public void SetContent(SmallArenaVO vo)
	{
		this.data = vo;
		PrideRo.Utils.SetLabel(this.lb_name, vo.name);
		int seconds = vo.downCount;
		// Adding 59 rounds the remaining seconds up to the next whole minute before splitting:
		// 3601 s becomes 3660, shown as 0 days 01:01.
		string dayText = (seconds + 59) / 86400 + DataStr.getString("arena.listitem.downcount.day");
		string hourText = this._getFormatString((seconds + 59) / 3600 % 24);
		string minuteText = this._getFormatString((seconds + 59) / 60 % 60);
		PrideRo.Utils.SetLabel(this.lb_downcount, dayText + " " + hourText + ":" + minuteText);
		PrideRo.Utils.SetLabel(this.lb_playerCount, vo.playerCount);
		// Zero means no expiry is scheduled; OnDestroy cancels a pending one.
		if (seconds != 0)
		{
			base.Invoke("doExpire", (float)seconds);
		}
	}

	private void OnDestroy()
	{
		base.CancelInvoke("doExpire");
	}

	private string _getFormatString(int t)
	{
		return (t >= 10) ? t.ToString() : ("0" + t);
	}

	public void onDetailClick()
	{
		this.detailDlg.setContent(this.data);
		this.detailDlg.show();
	}
}
