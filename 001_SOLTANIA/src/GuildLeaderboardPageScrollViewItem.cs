/*
 * Fills one leaderboard row from a GuildItem and shows a medal sprite for the top three ranks.
 */
using UnityEngine;

public class GuildLeaderboardPageScrollViewItem : GuildScrollViewItem {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void SetContent(GuildItem voValue) {
        // A null argument keeps the previously stored vo, so calling with null redraws the last
        // row data.
        if (voValue != null) vo = voValue;

        rankLabel.text = vo.rank.ToString();
        // The medal shows only for ranks 1 to 3; rank 0 or rank 4 and above hide it, and the
        // switch leaves the sprite name untouched for them.
        rankSprite.gameObject.SetActive(vo.rank <= 3 && vo.rank > 0);
        switch (vo.rank) {
            case 1:
                rankSprite.spriteName = "battle_icon_medal_gold";
                break;

            case 2:
                rankSprite.spriteName = "battle_icon_medal_silver";
                break;

            case 3:
                rankSprite.spriteName = "battle_icon_medal_cuprum";
                break;
        }
        nameLabel.text = vo.name;
        mightLabel.text = vo.mights.ToString();
        membersLabel.text = vo.members + "/" + vo.maxMember;
    }
}
