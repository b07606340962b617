/*
 * A guild list row that shows rank, medal sprite, name, might and member count from a GuildItem,
 * and sends clicks to scrollViewManager by SendMessage, carrying that item.
 */
using UnityEngine;

public class GuildScrollViewItem : MonoBehaviour
{
	public GuildItem vo;
	public UISprite rankSprite;
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel membersLabel;
	public UILabel mightLabel;
	public GameObject scrollViewManager;
	public static int indexInList = 0;

	void Start()
	{
		UIEventListener.Get(this.gameObject).onClick = LBItemClick;
	}

	void Update()
	{
	}

	void OnDistory()
	{
		indexInList = 0;
	}
	
	public virtual void SetContent(GuildItem voValue)
	{
		// A null voValue keeps the previous vo, so the row redraws its old data; if there is no
		// previous vo, the reads below throw.
		if (voValue != null) {
			vo = voValue;
		}

		rankLabel.text = vo.rank.ToString();

		rankSprite.gameObject.SetActive(true);
		// Ranks 1 to 3 get the three medal sprites; every other rank gets the plain icon.
		switch(vo.rank)
		{
		case 1:
			rankSprite.spriteName = "battle_icon_medal_gold";
			break;
		case 2:
			rankSprite.spriteName = "battle_icon_medal_silver";
			break;
		case 3:
			rankSprite.spriteName = "battle_icon_medal_cuprum";
			break;
		default:
			rankSprite.spriteName = "battle_icon";
			break;
		}

		nameLabel.text = vo.name;

		mightLabel.text = vo.mights.ToString();

		// Shown as members over maximum, for example 12/30.
		membersLabel.text = vo.members.ToString() + "/" + vo.maxMember;
	}

	public void LBItemClick(GameObject go)
	{
		scrollViewManager.SendMessage("LBItemClick", vo);
	}
}
