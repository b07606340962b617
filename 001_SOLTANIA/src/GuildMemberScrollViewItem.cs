/*
 * One row of the guild member list, showing a member's name, title, level, might and how long ago
 * they logged in. A click highlights the row and sends the member to memberScrollViewManager by
 * SendMessage. The manager then calls ClickHappened on every row, and each row whose rank differs
 * from the clicked one drops its highlight.
 */
using UnityEngine;
using ValnoVia.Core;
using PrideRo;
using System;

public class GuildMemberScrollViewItem : MonoBehaviour
{
	public enum ListType	//Type of the list.
	{
		Might = 0,
		LastLoginTime,
	}
	/// <summary>
	/// Static, so shared by all rows; OnDistory sets it back to 0.
	/// </summary>
	public static int indexInList=0;

	public GuildMemberVO vo;
	public UISprite rankSprite;

	public UILabel nameLabel;
	public UILabel titleLabel;
	public UILabel levelLabel;
	public UILabel mightLabel;
	public UILabel lastLoginLabel;
	public UISlicedSprite hightLightBGSprite;
	public GameObject memberScrollViewManager;
	
	void Start ()
	{
		UIEventListener.Get ( base.gameObject ).onClick = OnChoosed;		
	}

	void Update ()
	{
	}
	/// <summary>
	/// Only true changes anything: the name turns green and the highlight shows. False leaves the
	/// row as it is.
	/// </summary>
	public void IsMe(bool me)
	{
		if(me)
		{
			nameLabel.color = new Color (11f / 255f, 217f / 255f, 90f / 255f);
			hightLightBGSprite.gameObject.SetActive(true);
		}
	}
	
	void OnDistory()
	{
		indexInList = 0;
	}
	
	public void SetContent (GuildMemberVO voValue, GuildInfo gi)
	{
		// A null voValue keeps the vo assigned earlier, and that vo fills the labels.
		if(null!=voValue)
		{
			vo=voValue;
		}
		rankSprite.gameObject.SetActive (true);
		
		rankSprite.spriteName = "battle_icon";

		nameLabel.text = vo.name;
		
		//set title alias
		switch(vo.memberType)
		{
			case (int)Constants.MemberType.LEADER:
				titleLabel.SetLabel(string.IsNullOrEmpty(gi.leaderAlias)?DataStr.getString("guild.title.leader"):gi.leaderAlias);
				break;
			case (int)Constants.MemberType.OFFICER:
				titleLabel.SetLabel(string.IsNullOrEmpty(gi.officerAlias)?DataStr.getString("guild.title.officer"):gi.officerAlias);
				break;
			case (int)Constants.MemberType.MEMBER:
				titleLabel.SetLabel(string.IsNullOrEmpty(gi.memberAlias)?DataStr.getString("guild.title.member"):gi.memberAlias);
				break;
			default:
				titleLabel.SetLabel(string.IsNullOrEmpty(gi.memberAlias)?DataStr.getString("guild.title.member"):gi.memberAlias);
				break;
		}
		
		levelLabel.text = vo.level.ToString ();
		mightLabel.text = vo.mights.ToString ();

		SetLastLoginLabel ();
	}
	
	
	public void SetType(ListType t)
	{
		switch(t)
		{
			case ListType.Might:
				break;
			case ListType.LastLoginTime:
				break;
				
		}
	}

	/// <summary>
	/// Whole days or hours are floored, for example 2.6 days gives 2 under lastLogin_ago, and 5.4
	/// hours gives 5 under lastLogin_ago2. Anything over 9 days shows lastLogin_ago3 with no
	/// number. Under one hour, or a login time in the future, gives lastLogin_0.
	/// </summary>
	public void SetLastLoginLabel ()
	{
		if (vo == null) {
			return;
		}
		DateTime now = DateTime.UtcNow;
		DateTime lastLogin = Utils.fromUnixTime_UTC (vo.lastLogin);

		TimeSpan ts = now - lastLogin;
		int iIndex = 0;
		
		if (ts.TotalDays > 9) {
			lastLoginLabel.text = DataStr.getString ("guild.members.lastLogin_ago3");
		} else if (ts.TotalDays >= 1) {
			iIndex = Mathf.FloorToInt ((float)ts.TotalDays);
			lastLoginLabel.text = DataStr.getString ("guild.members.lastLogin_ago", iIndex);
		} else if (ts.TotalHours >= 1) {
			iIndex = Mathf.FloorToInt ((float)ts.TotalHours);
			lastLoginLabel.text = DataStr.getString ("guild.members.lastLogin_ago2", iIndex);
		} else {
			lastLoginLabel.text = DataStr.getString ("guild.members.lastLogin_0");
		}
	}

	public void OnChoosed(GameObject go)
	{
		hightLightBGSprite.gameObject.SetActive (true);
		memberScrollViewManager.SendMessage("ClickHappened",this.vo);
	}
	
	public void ClickHappened(GuildMemberVO voValue)
	{
		// Rows are matched by rank, not by uid, so any row with the clicked rank keeps its
		// highlight.
		if(this.vo.rank != voValue.rank)
		{
			hightLightBGSprite.gameObject.SetActive(false);
		}
	}
	
	public void UnClick()
	{
		hightLightBGSprite.gameObject.SetActive(false);
	}
}
