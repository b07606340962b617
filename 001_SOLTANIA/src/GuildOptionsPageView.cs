/*
 * Drives the guild options page: it shows the join type, three title aliases and the description,
 * and offers leaders disband or undo while members only get the leave control. SetContent fills
 * the widgets and copies them into two snapshots, preSetting as loaded or saved and curSetting as
 * current. Update refreshes curSetting from the widgets each frame, and a save sends it only when
 * it differs from preSetting. The description is tracked separately through cacheDesc and is sent
 * on submit or when the page is disabled. GuildProxy is looked up in Start, so the button handlers
 * depend on Start having run.
 */
using System;
using UnityEngine;

public class GuildOptionsPageView : MonoBehaviour
{
	public JoinTypeItem joinTypeItem;
	public UILabel titleLabel;

	public GameObject leaderContrl;
	public GameObject disbandGO;
	public UILabel disbandInfoLabel;
	public UIImageButton disbandBtn;
	public GameObject unDisandGO;
	public UIImageButton undisbandBtn;
	public UILabel undisbandTimeTip;
	public UILabel undiabandTime;

	public GameObject leaveControl;
	public UILabel leaveInfoLabel;
	public UIImageButton leaveBtn;

	public UIImageButton saveBtn;

	public GameObject maskCollider;
	private GuildProxy gp;
	public GuildMainView parentView;

	public GuildOptionVO gVO;

	public CountDownControl countDown;

	public UIInput guildDesc;
	public UILabel descLabel;

	/// <summary>
	/// Index 0 is the leader alias, 1 the officer alias and 2 the member alias, the same order
	/// SetContent, Update and saving use.
	/// </summary>
	public UIInput[] titleInputGroup = new UIInput[3];
	private OptionsSetting preSetting = new OptionsSetting();
	private OptionsSetting curSetting = new OptionsSetting();

	/// <summary>
	/// The description last loaded or sent; a description request goes out only when the text
	/// differs from it.
	/// </summary>
	string cacheDesc = string.Empty;

	public EXT_UITiledSprite[] title0Sprite = new EXT_UITiledSprite[4];

	void Start()
	{
		gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;

		UIEventListener.Get(disbandBtn.gameObject).onClick = new UIEventListener.VoidDelegate(OnDisbandBtnClicked);
		UIEventListener.Get(undisbandBtn.gameObject).onClick = new UIEventListener.VoidDelegate(OnUndisbandBtnClicked);
		UIEventListener.Get(leaveBtn.gameObject).onClick = new UIEventListener.VoidDelegate(OnLeaveBtnClicked);
	}

	//leave page and the guild is not dismissed, auto submit desc args
	void OnDisable()
	{
		// Needs gp from Start and an active connection container, and acts only for leaders with
		// an unsent description.
		if(gp != null && DServerConnection.container.gameObject.activeInHierarchy &&
		   gVO.guildInfo.memberType == (byte)GuildSetting.MemberType.TYPE_LEADER && 
		   cacheDesc != descLabel.text)
		{
			OnDescSubmit(descLabel.text);
		}
	}

	public void OnDisbandBtnClicked(GameObject go)
	{
		// The confirmation text is filled with the disband expire time; the guild is disbanded
		// only on yes.
		string content = DataStr.getString("guild.confirm.disband", gVO.guildInfo.disbandExpireTime);
		ConfirmationVO confirmV0 = new ConfirmationVO(content,
					DataStr.getString("guild.options.disband"),
					3,
					delegate(bool yes) 
					{
						if(yes)
						{
							gp.disbandGuild();
						}
						else
						{
							
						}
					}
		);
		confirmV0.IngoreMask = true;
		ApplicationFacade.Instance.SendNotification("showConfirmation", confirmV0);
	}

	public void OnUndisbandBtnClicked(GameObject go)
	{
		gp.undisbandGuild();
	}

	public void OnLeaveBtnClicked(GameObject go)
	{
		string content = DataStr.getString("guild.confirm.leave", gVO.guildInfo.exitExpireTime);
		ConfirmationVO confirmV0 = new ConfirmationVO(content,
		                                              DataStr.getString("guild.options.leave"),
		                                              3,
		                                              delegate(bool yes) 
														{
															if(yes)
															{
																gp.leaveGuild();
															}
															else
															{
																
															}
													}
		                                              );
		confirmV0.IngoreMask = true;
		ApplicationFacade.Instance.SendNotification("showConfirmation", confirmV0);
	}

	/// <summary>
	/// Returns 0 when validation fails and 1 otherwise, even when nothing changed and no save was
	/// sent. The aliases are trimmed in place first, so validation and the save use the trimmed
	/// text.
	/// </summary>
	public int OnSaveBtnClicked(GameObject go)
	{
		curSetting.leaderAlias = curSetting.leaderAlias.Trim();
		curSetting.officerAlias = curSetting.officerAlias.Trim();
		curSetting.memberAlias = curSetting.memberAlias.Trim();
	
		if(!PrideRo.Utils.IsValidGuildTitleName(curSetting.leaderAlias) 
		   || !PrideRo.Utils.IsValidGuildTitleName(curSetting.officerAlias)
		   || !PrideRo.Utils.IsValidGuildTitleName(curSetting.memberAlias))
		{
			ConfirmationVO confirmV0 = new ConfirmationVO(DataStr.getString("guild.options.guildTitleError"), string.Empty,
			                                              1,null,true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", confirmV0);
			return 0;
		}
	
		// Rejects the save when any two aliases match after trimming, so "Elder " and "Elder"
		// count as equal.
		if(curSetting.leaderAlias == curSetting.officerAlias 
					|| curSetting.officerAlias == curSetting.leaderAlias 
					|| curSetting.leaderAlias == curSetting.memberAlias 
					|| curSetting.officerAlias == curSetting.memberAlias)
		{
			ConfirmationVO confirmV0 = new ConfirmationVO(DataStr.getString("guild.options.guildTitleDup"), string.Empty,
			                                              1, null,true);
			ApplicationFacade.Instance.SendNotification("showConfirmation", confirmV0);
			return 0;
		}

		// Nothing is sent when IsEqual finds curSetting equal to preSetting.
		if(!curSetting.IsEqual(preSetting))
		{
			gp.saveGuildOption(curSetting);
			
			preSetting.Clone(curSetting);
		}
		return 1;
	}

	void Update()
	{
		// Runs every frame so curSetting matches the inputs as of the last frame when a save reads
		// it.
		UpdateSaveButtonState();
	}

	void UpdateSaveButtonState()
	{
		curSetting.joinType = joinTypeItem.joinType;
		curSetting.leaderAlias = titleInputGroup[0].label.text;
		curSetting.officerAlias = titleInputGroup[1].label.text;
		curSetting.memberAlias = titleInputGroup[2].label.text;
		
		curSetting.desc = descLabel.text;
	}

	public void SetInputBGByType(bool leader)
	{
		if(leader)
		{
			// Sets all entries to one sprite name: the first for leaders, the second otherwise.
			for(int i = 0; i < title0Sprite.Length; ++i)
			{
				title0Sprite[i].spriteName = "chat_input_bg";
			}
		}else
		{
			for(int i = 0; i < title0Sprite.Length; ++i)
			{
				title0Sprite[i].spriteName = "common_stone_rect";
			}
		}
	}

	public void SetContent(GuildOptionVO vo)
	{
		gVO = vo;
		saveBtn.gameObject.SetActive(false);
		joinTypeItem.SetContent(vo.guildInfo.joinType);
		// An empty alias falls back to the localized default title, so the snapshots below hold
		// the shown text, not the stored empty one.
		titleInputGroup[0].label.text = vo.guildInfo.leaderAlias.Length > 0 ?  vo.guildInfo.leaderAlias : DataStr.getString("guild.title.leader");
		titleInputGroup[1].label.text = vo.guildInfo.officerAlias.Length > 0 ?  vo.guildInfo.officerAlias : DataStr.getString("guild.title.officer");
		titleInputGroup[2].label.text = vo.guildInfo.memberAlias.Length > 0 ?  vo.guildInfo.memberAlias : DataStr.getString("guild.title.member");
		if(vo.guildInfo.memberType == (byte)GuildSetting.MemberType.TYPE_LEADER)
		{
			joinTypeItem.MarkUseable(true);
			titleLabel.text = "[e08000]" + DataStr.getString("guild.options.guildTitle") + " " + DataStr.getString("guild.options.guildTitleTip");
			joinTypeItem.SetEnable(true);
			maskCollider.SetActive(false);
			HDebug.Log("maskcollier deactive!");
			leaveControl.SetActive(false);
			leaderContrl.SetActive(true);
			
			// An ACTIVE guild offers disband; any other status offers undo, with a countdown of
			// the remaining seconds.
			if(vo.guildInfo.guildStatus == (byte)GuildSetting.GuildStatus.ACTIVE)
			{
				disbandGO.SetActive(true);
				unDisandGO.SetActive(false);
			}
			else
			{
				disbandGO.SetActive(false);
				unDisandGO.SetActive(true);
				
				countDown.SetContent(vo.guildInfo.leftTimeSec);
			}
			
			Color color = new Color(0.996f, 0.945f, 0.831f, 1.0f);
			descLabel.color = color;
		}
		// leader logic end
		else//is member
		{
			joinTypeItem.MarkUseable(false);
			joinTypeItem.SetEnable(false);
			titleLabel.text = "[e08000]" + DataStr.getString("guild.options.guildTitle");
			maskCollider.SetActive(true);
			HDebug.Log("maskcollier active!");
			leaveControl.SetActive(true);
			leaderContrl.SetActive(false);
			saveBtn.gameObject.SetActive(false);
			
			joinTypeItem.SetEnable(false);
			descLabel.color = Color.grey;
		}
		SetInputBGByType(vo.guildInfo.memberType == (byte)GuildSetting.MemberType.TYPE_LEADER ? true : false);
		descLabel.text = vo.guildInfo.desc;
		// Set after loading so a freshly opened page does not count as an edit.
		cacheDesc = descLabel.text;
		
		// Both snapshots start equal, so a save right after loading sends nothing.
		preSetting.joinType = joinTypeItem.joinType;
		preSetting.leaderAlias = titleInputGroup[0].label.text;;
		preSetting.officerAlias = titleInputGroup[1].label.text;;
		preSetting.memberAlias = titleInputGroup[2].label.text;;
		preSetting.desc = vo.guildInfo.desc;
		
		curSetting.joinType = preSetting.joinType;
		curSetting.leaderAlias = preSetting.leaderAlias;
		curSetting.officerAlias = preSetting.officerAlias;
		curSetting.memberAlias = preSetting.memberAlias;;
		curSetting.desc = preSetting.desc;
	}

	public void UndisbandSuccess(GuildUndisbandVO vo)
	{
		if(vo.guildInfo.memberType == (byte)GuildSetting.MemberType.TYPE_LEADER)
		{
			disbandGO.SetActive(true);
			unDisandGO.SetActive(false);
		}
	}
	
	public void DisbandSuccess(GuildDisbandVO vo)
	{
		// Only the leader view switches to the undo control, and the countdown restarts from vo's
		// remaining seconds.
		if(vo.guildInfo.memberType == (byte)GuildSetting.MemberType.TYPE_LEADER)
		{
			disbandGO.SetActive(false);
			unDisandGO.SetActive(true);
			HDebug.Log("lift time:" + vo.guildInfo.leftTimeSec);
			countDown.SetContent(vo.guildInfo.leftTimeSec);
		}
	}

	public void OnDescSubmit(string input)
	{
		// No request is sent when the text matches what was last loaded or sent, which also keeps
		// OnDisable from sending it again.
		if(input != cacheDesc)
		{
			gp.editGuildDesc(gVO.guildInfo.id.ToString(), input);
			cacheDesc = input;
		}
	}
}
