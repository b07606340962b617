/*
 * Renders one guild boss row from a GuildBossVO and turns a button click into a handler action
 * chosen by the boss status. SetContent sets the labels, countdown, scroll display and button
 * sprite per status, then fills the scroll count and star row. The same status drives
 * OnClickButton, so the boss last given to SetContent decides which action is sent.
 */
using UnityEngine;
using ValnoVia.Core;

public class GuildBossListItem : CommonListItem 
{
	public OTA_UITexture icon;
	public UILabel name;
	public UILabel status;
	public CountDown leftTime;
	public GameObject[] stars;

	public UILabel scrollCount;
	public EXT_UITexture scrollIcon;

	public UILabel actionText;
	public UIImageButton actionButton;

	GuildBossVO bossVO;

	/// <summary>
	/// Hex ED, DF, C8 as 0..1 floats, used for the status text of the non-hunting states.
	/// </summary>
	Color statusColor = new Color(0xED/255f, 0xDF/255f, 0xC8/255f);

	public override void SetContent(object data)
	{
        bossVO = data as GuildBossVO;
		icon.SetLatestCardRes(bossVO.card.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false);
		name.text = DataStr.getString("boss.name." + bossVO.bossId);
		switch((GuildBossStatus)bossVO.status)
		{
			case GuildBossStatus.CAN_HUNT:
				leftTime.CountDownSecond = 0f;
				status.text = DataStr.getString("guild.boss.state_1");
				status.color = statusColor;

				scrollCount.gameObject.SetActive(true);
				scrollIcon.gameObject.SetActive(true);
			
				// Only leaders and officers see the raid button; for others it is hidden, though
				// isEnabled below is still set from the cooldown.
				if(bossVO.memberType == (byte)GuildSetting.MemberType.TYPE_LEADER || bossVO.memberType == (byte)GuildSetting.MemberType.TYPE_OFFICER)
				{
					actionText.text = DataStr.getString("guild.boss.raid");
					actionButton.gameObject.SetActive(true);
					actionButton.normalSprite = "button_nest_red";
					actionButton.hoverSprite = "button_nest_red";
					actionButton.UpdateImage();
				}else
				{
					actionButton.gameObject.SetActive(false);
				}
				actionButton.isEnabled = !bossVO.isInCoolDown;
				break;
			case GuildBossStatus.IN_HUNT:
				// The countdown runs from the boss's remaining time, and the scroll cost is
				// hidden.
				leftTime.CountDownSecond = bossVO.leftTime;
				status.color = Color.red;

				scrollCount.gameObject.SetActive(false);
				scrollIcon.gameObject.SetActive(false);
				actionText.text = DataStr.getString("guild.boss.join");
				actionButton.gameObject.SetActive(true);
				actionButton.normalSprite = "button_nest_red";
				actionButton.hoverSprite = "button_nest_red";
				actionButton.UpdateImage();
				actionButton.isEnabled = !bossVO.isInCoolDown;
				break;
			case GuildBossStatus.IN_ROLL:
				leftTime.CountDownSecond = 0f;
				status.text = DataStr.getString("guild.boss.state_2");
				status.color = statusColor;

				scrollCount.gameObject.SetActive(false);
				scrollIcon.gameObject.SetActive(false);
				actionText.text = DataStr.getString("guild.boss.view");
				actionButton.gameObject.SetActive(true);
				actionButton.normalSprite = "button_nest_yellow";
				actionButton.hoverSprite = "button_nest_yellow";
				actionButton.UpdateImage();
				actionButton.isEnabled = true;
				break;
		}

		// Only the first needed item is shown. The owned count takes the first tag when enough are
		// owned and the second when short: 2 owned of 3 needed uses the second tag, then white
		// before /3.
		string countColor = "[68FE03]";
		if(bossVO.needItem[0].itemExist < bossVO.needItem[0].itemCount)
		{
			countColor = "[FA0201]";
		}
		scrollCount.text = countColor + bossVO.needItem[0].itemExist.ToString() + "[ffffff]/" + bossVO.needItem[0].itemCount.ToString();
		scrollIcon.setTexturePath(TextureManager.Instance.GetItemPath(bossVO.needItem[0].itemId), false);
		
		// Shows the first bossVO.star stars; with star 3 and five slots, slots 0-2 are active and
		// 3-4 hidden.
		for(int i = 0; i < stars.Length; ++i)
		{
			stars[i].SetActive(i < bossVO.star);
		}
	}

	public void OnClickButton()
	{
		// Clicks do nothing until both a handler and a boss are set. Unleash passes the whole VO;
		// view and result pass only the battle id.
		if(handler != null && bossVO != null)
		{
			switch((GuildBossStatus)bossVO.status)
			{
				case GuildBossStatus.CAN_HUNT:
					handler.handleAction("UnleashBoss", bossVO, null);
					break;
				case GuildBossStatus.IN_HUNT:
					handler.handleAction("ViewBoss", bossVO.battleId, null);
					break;
				case GuildBossStatus.IN_ROLL:
					handler.handleAction("GetResult", bossVO.battleId, null);
					break;
			}
		}
	}

	public void OnRefresh()
	{
		if(handler != null)
		{
			handler.handleAction("RefreshBosslist", null, null);
		}
	}

}
