/*
 * Fills one row of an area list from a QuestAreaVO and raises a click event. SetContent picks a
 * layout by questType: city-event rows pass the data to a nested CityEventAreaItemView, normal
 * rows show the name, progress, AP cost and reward card slots, and every other type uses the boss
 * layout. OnClick reads the stored vo again to decide whether to pass the click on.
 */
using System;
using UnityEngine;

public class AreaListItemView : MonoBehaviour
{
	
	public GameObject normalQuestRoot;
	public GameObject bossQuestRoot;
	public EXT_UITiledSprite bg;
	
	//boss quest
	public UILabel bossName;
	public UILabel bossDesc;
	public OTA_UITexture bossIcon;
	
	//normal quest
	public UILabel areaName;
	public UILabel percent;
	public UISlider progress;
	public UILabel actionCost;
	public Card[] cards;
	public QuestAreaVO vo;
	public CommonReward[] rewards;
	public GameObject hightLight;
	public CityEventAreaItemView cityEventAreaItem;
	
	public event EventHandler<EventArgs> clickHandler;
	
	public void SetContent(QuestAreaVO obj)
	{
		
		vo = obj;
		
		if(vo.questType == QuestType.cityEvent)
		{
			normalQuestRoot.SetActive(false);
			bossQuestRoot.SetActive(false);
			cityEventAreaItem.gameObject.SetActive(true);
			cityEventAreaItem.SetContent(obj);
		}
		else if(obj.questType == QuestType.normal)
		{
			normalQuestRoot.SetActive(true);
			bossQuestRoot.SetActive(false);
			
			areaName.text = DataStr.getString("quest.map.name."+obj.id);
			percent.text = obj.progress+"%";
			// progress is treated as a percentage; for example 45 shows "45%" and a slider value
			// of 0.45.
			progress.sliderValue = obj.progress/100.0f;
			actionCost.text = "-"+obj.costAP;
			
			// Slots below totalReward are shown, and the rest are hidden. A shown slot gets a card
			// only when obj.card has an entry at that index; otherwise it is set to id 0. Example:
			// 4 slots, totalReward 3, card length 2 gives two cards, one empty slot and one hidden
			// slot. Card entries are parsed with int.Parse, so they must be numeric strings.
			for(int i=0;i<cards.Length;i++)
			{
				
				if(i<obj.totalReward)
				{
					cards[i].gameObject.SetActive(true);
					if(obj.card != null && i<obj.card.Length)
					{
						cards[i].setSmallCardId(int.Parse(obj.card[i]),true);
					}
					else
					{
						cards[i].setSmallCardId(0,false);
					}
				}
				else
				{
					cards[i].gameObject.SetActive(false);
				}
				
			}
			
		}
		else
		{
			normalQuestRoot.SetActive(false);
			bossQuestRoot.SetActive(true);

			// Without limit data the boss root is still shown, but its icon, texts and rewards are
			// left as they were.
			if(obj.limit != null)
			{
				int version = GDSProxy.Instance.GetOTAResVersion(obj.limit.cardImgID.ToString(), "0");
				bossIcon.SetCardRes(obj.limit.cardImgID.ToString(), Card.CardSizeT.SIZE_126_126,version, AssetPoolId.CARD_126, false, false);
				bossName.text = DataStr.getString("boss.name."+obj.limit.bossId);
				bossDesc.text = DataStr.getString("boss.desc."+obj.limit.bossId);
				
				//reward
				if(obj.limit.newDrop != null)
				{
					int rewardToltalNum = obj.limit.newDrop.Length;
					// Reward slots past the drop count are hidden. If newDrop is null, all slots
					// keep their previous state.
					for(int i=0;i<rewards.Length;i++)
					{
						
						if(i<rewardToltalNum)
						{
							rewards[i].gameObject.SetActive(true);
							rewards[i].SetContent(obj.limit.newDrop[i]);
						}
						else
						{
							rewards[i].gameObject.SetActive(false);
						}
						
					}
				}
				
			}
		}
	}
	
	private void OnClick()
	{
		
		// Boss rows with no limit data ignore the click. clickHandler is invoked directly, so a
		// subscriber must be attached before any click arrives.
		if(vo.questType == QuestType.boss && vo.limit == null)
		{
			return;
		}
		
		clickHandler(this,new EventArgs());
	}
	
	public void EnableHightLight(bool show)
	{
		
		hightLight.SetActive(show);
	}
	
}
