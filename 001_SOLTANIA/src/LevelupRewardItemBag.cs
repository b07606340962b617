/*
 * Fills one level-up reward row: a sprite icon resized to its native pixel size, a signed point
 * change, a title and a description.
 */
using UnityEngine;

public class LevelupRewardItemBag : MonoBehaviour 
{
	public class LevelUpRewardItemBagDataStruct
	{
		public string spriteName;
		public int plusPoint;
		public string title;
		public string desc;
	}

	
	public UISprite icon;
	public UILabel plusPointLabel;
	public UILabel titleLabel;
	public UILabel descLabel;

	void Start() 
	{
	}
	
	void Update() 
	{
	}

	public void SetContent(LevelUpRewardItemBagDataStruct levelUp)
	{
		icon.spriteName = levelUp.spriteName;
		icon.MakePixelPerfect();
		// Negative values already carry their minus sign, while zero and positive values get a
		// plus: 3 shows "+3", 0 shows "+0" and -2 shows "-2".
		if(levelUp.plusPoint < 0)
		{
			plusPointLabel.text = levelUp.plusPoint.ToString();
		}else{
			plusPointLabel.text = "+" + levelUp.plusPoint.ToString();
		}
		titleLabel.text = levelUp.title;
		descLabel.text = levelUp.desc;
	}
}
