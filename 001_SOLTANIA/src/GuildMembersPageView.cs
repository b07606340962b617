/*
 * Shows the guild member list and a bottom action bar for the member that is selected. SetContent
 * rebuilds one GuildMemberScrollViewItem per member under the grid and makes this object each
 * row's memberScrollViewManager. A row click comes back through ClickHappened, which stores the
 * member and shows the promote, demote, kick and battle buttons allowed for the viewer's own
 * member type. The buttons act on chooseClickedItem through GuildProxy, VersusProxy,
 * PlayerInfoProxy or a notification. Promote, demote and kick may ask for confirmation first.
 * OnBGClicked and OnDisable hide the bar and clear the highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class GuildMembersPageView : MonoBehaviour
{
	public UILabel	membersLabel;
	public GameObject inviteBtn;
	public UIDraggablePanel dragPanel;
	public UIGrid	table;	// this UIGird is the parent of GuildMemberScrollViewItem, under DraggablePanel
	public GuildMembersVO _vo;
	//guild member bottom bar canbe lead/kick/...
	public GameObject	promoteBtn;
	public GameObject	demoteBtn;
	public GameObject	kickBtn;
	public GameObject	battleBtn;
	public GameObject	mailBtn;
	public GameObject	playerInfoBtn;
	public UILabel		guildNameLabel;
	public UILabel		playerNameLabel;
	public GameObject	bottomBar;
	public UILabel 		guildName;
	public UILabel 		offcierInfo;

	public GuildMainView parentView;
	public GuildMemberScrollViewItem itemPrefab;
	public GuildInviteView inviteView;
	/// <summary>
	/// Fetched in Start and used later by the confirmation callbacks and the direct promote, demote
	/// and kick calls.
	/// </summary>
	GuildProxy gp;
	/// <summary>
	/// The viewer's own member type, copied from guildInfo in SetContent. Button visibility and
	/// confirmations depend on it.
	/// </summary>
	int myMemberType;
	public GameObject BG;
	public List<GuildMemberScrollViewItem> memberList = new List<GuildMemberScrollViewItem>();
	public UILabel officerNumLabel;
	/// <summary>
	/// The member the buttons act on. SetContent sets it to the player's own row by default, and
	/// ClickHappened replaces it.
	/// </summary>
	public GuildMemberVO chooseClickedItem;
	
	/// <summary>
	/// The row to un-highlight. It is not updated when the player clicks their own row.
	/// </summary>
	private GuildMemberScrollViewItem choosedScrollViewItem;
	
	void Start ()
	{
		UIEventListener.Get (inviteBtn).onClick		   	      = OnInviteBtnClicked;
		UIEventListener.Get (promoteBtn).onClick		   	  = OnPromoteBtnClicked;
		UIEventListener.Get (demoteBtn).onClick		   	      = OndemoteBtnClicked;
		UIEventListener.Get (kickBtn).onClick		   	      = OnkickBtnClicked;
		UIEventListener.Get (battleBtn).onClick		   	      = OnBattleBtnClicked;
		UIEventListener.Get (mailBtn).onClick		   	      = OnMailBtnClicked;
		UIEventListener.Get (playerInfoBtn).onClick		   	  = OnPlayerInfoClicked;
		
		if(null==GameObject.Find("Background"))
		{
			Debug.LogError("back ground is null");
		}
		UIEventListener.Get(BG).onClick = OnBGClicked;
		gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
	}

	void Update ()
	{
	}

	private void ActiveByLeader(bool bLeader)
	{
		inviteBtn.SetActive (bLeader);
	}
	
	/// <summary>
	/// Destroys every row built before and empties the list, so SetContent never stacks rows from
	/// an earlier call.
	/// </summary>
	public void ClearList()
	{
		foreach(GuildMemberScrollViewItem item in this.memberList)
		{
			Destroy(item.gameObject);
		}
		this.memberList.Clear();
		dragPanel.ResetPosition ();
	}

	public void SetContent (GuildMembersVO vo)
	{
		// A null vo leaves the current list and labels untouched.
		if (vo == null) {
			Debug.LogWarning ("GuildMembersVO is null!");
			return;
		}

		_vo = vo;

		ClearList();
		
		myMemberType = vo.guildInfo.memberType;
		
		// Invite is shown only when the viewer's member type is numerically below MEMBER.
		inviteBtn.SetActive ((myMemberType < (int)Constants.MemberType.MEMBER));
		guildNameLabel.text = vo.guildInfo.name;

		//Set officer number
		string officerInfo = vo.guildInfo.officers.ToString() + "/" + vo.guildInfo.maxOfficer.ToString();
		this.offcierInfo.text = " [FFFFFF]"+officerInfo;

		foreach (GuildMemberVO member in vo.allMembers) {
			if (member != null && this.itemPrefab != null) {
				// Each clone is put under the grid with a zeroed position and unit scale, and gets
				// this object as its manager so its clicks come back to ClickHappened.
				GuildMemberScrollViewItem item= GameObject.Instantiate(this.itemPrefab) as GuildMemberScrollViewItem;
				item.transform.parent = this.table.transform;
				item.transform.localPosition= new Vector3(0,0,0);
				item.transform.localScale = new Vector3(1, 1,1);
				
				item.memberScrollViewManager = gameObject;
				this.memberList.Add(item);
				
				item.SetContent(member,vo.guildInfo);
				// The player's own row is found by name, not by uid.
				if(member.name == vo.playerInfo.name)
				{
					item.IsMe(true);
					//Default click me//
					this.chooseClickedItem = member;
				}
			}
		}

		int number = vo.guildInfo.members;
		membersLabel.text = number.ToString () + "/" + vo.guildInfo.maxMember.ToString ();
		dragPanel.ResetPosition();
		// Asks the UIGrid to lay the new rows out again.
		table.repositionNow = true;
	}
	
	public	void	OnInviteBtnClicked( GameObject go )
	{
		inviteView.gameObject.SetActive(true);
	}

	public	void	OnMailBtnClicked( GameObject go )
	{
		if (chooseClickedItem != null) {
			MailItemVO vo = new MailItemVO ();
			vo.sendToName = this.chooseClickedItem.name;
			vo.isInbox = false;
			ApplicationFacade.Instance.SendNotification ("module_compose_mail", vo);
		}
	}

	public	void	OnPlayerInfoClicked( GameObject go )
	{
		if (this.chooseClickedItem != null && this.chooseClickedItem.uid.ToString () != null) {
			PlayerInfoProxy ppp = ApplicationFacade.Instance.RetrieveProxy ("PlayerInfoProxy") as PlayerInfoProxy;
			if (ppp != null) {
				ppp.GetOtherPlayerInfo (this.chooseClickedItem.uid.ToString ());
			}
		}
	}
	
	public	void	OnPromoteBtnClicked( GameObject go )
	{
		string msg = string.Empty;
		if (this.chooseClickedItem != null) {
			// Only the leader is asked to confirm: for an officer the prompt is a leadership
			// handover, for a member it is a promotion. Every other case promotes straight away.
			// Both callbacks close the bar whatever the answer.
			if ( myMemberType == (int)Constants.MemberType.LEADER 
			    && this.chooseClickedItem.memberType == (int)Constants.MemberType.OFFICER ) {
				// Show Promote to Leader Confirmation
			    
				msg = DataStr.getString ("guild.confirm.newLeader",chooseClickedItem.name);
				ConfirmationVO vo = new ConfirmationVO(msg,
						string.Empty,
						3,
						delegate(bool yes) {
							if (yes){
								gp.promoteGuildMemeber (chooseClickedItem.uid.ToString ());
							}

							OnBGClicked(null);
						},false);
				vo.IngoreMask = true;
				ApplicationFacade.Instance.SendNotification ("showConfirmation", vo);		
			}
			//show promote confirm
			else if(myMemberType == (int)Constants.MemberType.LEADER 
			   && this.chooseClickedItem.memberType == (int)Constants.MemberType.MEMBER)
			
			{
				msg = DataStr.getString ("guild.confirm.promote",chooseClickedItem.name);
				ConfirmationVO vo = new ConfirmationVO(msg,
				                                       string.Empty,
				                                       3,
				                                       delegate(bool yes) {
					if (yes){
						gp.promoteGuildMemeber (chooseClickedItem.uid.ToString ());
					}
					
					OnBGClicked(null);
				},false);
				vo.IngoreMask = true;
				ApplicationFacade.Instance.SendNotification ("showConfirmation", vo);
			}
			else
			{
				gp.promoteGuildMemeber (this.chooseClickedItem.uid.ToString ());
			}
		}
	}
	
	public	void	OndemoteBtnClicked( GameObject go )
	{
		string msg = string.Empty;
		//if leader confirm yes to demote someone
		if (this.chooseClickedItem != null) {
			// Only a leader demoting an officer is asked to confirm. Every other case sends the
			// demote straight away.
			if (myMemberType == (int)Constants.MemberType.LEADER 
				    && this.chooseClickedItem.memberType == (int)Constants.MemberType.OFFICER) {
				//Show demote officer confirmation
						msg = DataStr.getString ("guild.confirm.demote",chooseClickedItem.name);
				ConfirmationVO vo = new ConfirmationVO(msg,
						string.Empty,
						3,
						delegate(bool yes) {
							if (yes){
								gp.demoteGuildMemeber( this.chooseClickedItem.uid.ToString ());
							}
							OnBGClicked(null);
						
						},false);
				vo.IngoreMask = true;
				ApplicationFacade.Instance.SendNotification ("showConfirmation", vo);
				
			} else {
				gp.demoteGuildMemeber (this.chooseClickedItem.uid.ToString ());
			}
		}
	}
	
	public	void	OnBattleBtnClicked( GameObject go )
	{	// goto battle
		if (this.chooseClickedItem != null) {
			string uid = this.chooseClickedItem.uid.ToString ();
			VersusProxy proxy 
				= ApplicationFacade.Instance.RetrieveProxy ("VersusProxy") as VersusProxy;
			proxy.EnterVersusGuildMember (uid);
		}
		
		// The bar closes even when no member is selected.
		OnBGClicked(null);
	}
	
	public	void	OnkickBtnClicked( GameObject go )
	{
		//confirm to kick 
		string msg = string.Empty;
		// Kick always asks to confirm first, whatever the viewer's type. With no member selected
		// it only logs an error.
		if (this.chooseClickedItem != null) {
			msg = DataStr.getString ("guild.confirm.kick",chooseClickedItem.name);
				ConfirmationVO vo = new ConfirmationVO(msg,
						string.Empty,
						3,
						delegate(bool yes) {
							if (yes){
								gp.kickGuildMemeber( this.chooseClickedItem.uid.ToString ());
							}
							
							OnBGClicked(null);
						},false);
				vo.IngoreMask = true;
				ApplicationFacade.Instance.SendNotification ("showConfirmation", vo);
		}
		else
		{
			Debug.LogError("choosed item is null!");
		}
	}
	
	/// <summary>
	/// Clicking another member shows the bar with buttons set by the viewer's type and the target's
	/// type. A leader may promote, kick or battle officers and members, and may demote only
	/// officers. An officer may kick members only. Everyone else gets battle only. Clicking one's
	/// own row hides the bar.
	/// </summary>
	public void ClickHappened(GuildMemberVO voValue)
	{
		this.chooseClickedItem = voValue;

		//not Me
		if(voValue.uid.ToString() != _vo.playerInfo.uid)
		{
			if(myMemberType == (int)Constants.MemberType.LEADER)
			{
				// A leader clicking a leader only shows the bar and keeps the button states from
				// the click before.
				if(chooseClickedItem.memberType == (int)Constants.MemberType.LEADER)
				{
					ActiveBottomBar(true);
				}
				else if(chooseClickedItem.memberType == (int)Constants.MemberType.OFFICER)
				{
					ActiveBottomBar(true);

					demoteBtn.SetActive(true);
					promoteBtn.SetActive(true);
					kickBtn.SetActive(true);
					battleBtn.SetActive(true);
				}
				else
				{
					ActiveBottomBar(true);
					demoteBtn.SetActive(false);		//Expected. member cannot be demoted
					kickBtn.SetActive(true);
					promoteBtn.SetActive(true);
					battleBtn.SetActive(true);
				}
			}
			else if(myMemberType == (int)Constants.MemberType.OFFICER)
			{
					//leader
				if(chooseClickedItem.memberType == (int)Constants.MemberType.LEADER)
				{
					ActiveBottomBar(true);
					demoteBtn.SetActive(false);
					promoteBtn.SetActive(false);
					kickBtn.SetActive(false);
					battleBtn.SetActive(true);
					
				}
					//officer
				else if(chooseClickedItem.memberType == (int)Constants.MemberType.OFFICER)
				{
					ActiveBottomBar(true);
					demoteBtn.SetActive(false);
					promoteBtn.SetActive(false);
					kickBtn.SetActive(false);
					battleBtn.SetActive(true);
				}

					//member
				else
				{
					ActiveBottomBar(true);
					demoteBtn.SetActive(false);
					promoteBtn.SetActive(false);
					kickBtn.SetActive(true);
					battleBtn.SetActive(true);
				}
			}
			else
			{
				ActiveBottomBar(true);
				demoteBtn.SetActive(false);
				promoteBtn.SetActive(false);
				kickBtn.SetActive(false);
				battleBtn.SetActive(true);
			}
			
		} else {
			OnBGClicked(null);
		}
		
		// Each row is told of the click so rows of other ranks drop their highlight. The row with
		// the clicked rank is remembered for later un-highlighting, unless it is the player's own.
		foreach(GuildMemberScrollViewItem item in memberList)
		{
			if(null!=item &&  (null!=item.gameObject))
			{
				item.gameObject.SendMessage("ClickHappened",voValue);
			}
			
			if(item.vo.rank == voValue.rank && voValue.uid.ToString() != _vo.playerInfo.uid)
				this.choosedScrollViewItem = item;
		}
	}
	
	/// <summary>
	/// The slide tween is rewound and played forward on every show, so the bar animates in on each
	/// selection.
	/// </summary>
	private void ActiveBottomBar(bool bActive)
	{
		if(bActive)
		{
			bottomBar.SetActive(true);
			bottomBar.gameObject.GetComponent<TweenPosition>().ResetToBegin();
			bottomBar.gameObject.GetComponent<TweenPosition>().Play(true);
		}
		else
		{
			bottomBar.SetActive(false);
		}
	}

	public void  OnBGClicked(GameObject go)
	{
		HDebug.Log("Bg clicked!");
		// Does nothing while the page is inactive; otherwise hides the bar and un-highlights the
		// remembered row.
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		bottomBar.SetActive(false);
		if(choosedScrollViewItem != null)
		{
			choosedScrollViewItem.UnClick();
		}
	}
	
	/// <summary>
	/// Repeats the hiding without the active check, so the bar and highlight are cleared while the
	/// page is being disabled.
	/// </summary>
	private void OnDisable()
	{
		bottomBar.SetActive (false);
		if(choosedScrollViewItem != null)
		{
			choosedScrollViewItem.UnClick();
		}
	}
}
