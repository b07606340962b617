/*
 * Builds and animates the level-up popup. SetContent reads a PlayerInfo and sets flags for three
 * sections: up to three item rewards, a card-slot bag and a points bag. It then moves the header
 * to fit and starts a coroutine that plays the wing animations, reveals the rewards and spawns the
 * bags with slide-in tweens. These flags are shared by the coroutine, adjustLayout, resetLayout
 * and initRewardBagItem. A tap anywhere on the view undoes the header move and then calls
 * onClickHandler, which must be assigned before that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LevelUpAnimView : MonoBehaviour
{
	public UIEventListener.VoidDelegate onClickHandler;
	
	public GameObject rewardItemBagPrefab;
	public LevelUpRewardItem rewardItemPrefab;

	bool showBagItemPoints = false;
	bool showBagItemCardSlot = false;
	bool showRewards = false;

	/// <summary>
	/// True only when the level-up has a rewards object; without one, no section shows even if card
	/// slots or points changed.
	/// </summary>
	bool hasLevelUp;

	int totalItemTypes;
	int[] ItemIndexes;
	int[] ItemCounts;
	/// <summary>
	/// Copied in SetContent so initRewardBagItem can read them later, when the coroutine builds the
	/// bags.
	/// </summary>
	int maxChardChange;
	int pointsChange;
	int APChange;
	int BPChange;

	Color maskColor = new Color (0, 0, 0, 0.7f);

	public GameObject LevelUpHead;
	public GameObject Rewards;
	public GameObject RewardBagItems;
	public UITexture transparentBackground;

	public UILabel CurrentLevel;
	public GameObject LeftWingPivot;
	public GameObject RightWingPivot;
	public UITexture LeftWing;
	public UITexture RightWing;
	public UITexture HeadTitle;

	public UILabel autoReceiveLabel;

	void Awake ()
	{
		showBagItemPoints = false;
		showBagItemCardSlot = false;
		showRewards = false;
		// The whole view is the close target, so a tap anywhere dismisses it.
		UIEventListener.Get(this.gameObject).onClick = OnClickClose;
		
		Shader trans = Shader.Find("Unlit/Transparent Colored");
		transparentBackground.material = new Material(trans);
		transparentBackground.color = maskColor;
		// The mask is a translucent black quad scaled to 2000 by 2000 with a top-left pivot, so it
		// covers well past the popup.
		Vector3 scale = new Vector3(2000, 2000, 1);
		transparentBackground.transform.localScale = scale;
		transparentBackground.pivot = UIWidget.Pivot.TopLeft;
		
		CurrentLevel.transform.localPosition = new Vector3 (-4f, 22f, -1f);
		CurrentLevel.transform.localScale = new Vector3 (89f, 89f, 1f);
	}
	
	public void SetContent (PlayerInfo info)
	{
		// Clearing old children first lets SetContent run again for the next level-up without
		// stacking old reward icons or bags.
		DestroyAllChildGameObject(Rewards);
		DestroyAllChildGameObject(RewardBagItems);
		autoReceiveLabel.enabled = false;
		if(info.levelup != null && info.levelup.rewards != null)
		{
			hasLevelUp = true;
		}
		else
		{
			hasLevelUp = false;
		}
		
		CurrentLevel.text = info.level.ToString ();
		// The flags are reset on every call, so a PlayerInfo without a level-up shows no section.
		showRewards = false;
		showBagItemPoints = false;
		showBagItemCardSlot = false;
		
		if (hasLevelUp) {
			if (info.levelup.maxCardChange > 0) {
				showBagItemCardSlot = true;
			}
			// Any positive change in points, AP or BP gives one points bag, and initRewardBagItem
			// shows only one of those values.
			if (info.levelup.pointsChange > 0 || info.levelup.APChange > 0 || info.levelup.BPChange > 0) {
				showBagItemPoints = true;
			}
			if (showBagItemPoints || showBagItemCardSlot) {
				maxChardChange = info.levelup.maxCardChange;
				pointsChange = info.levelup.pointsChange;
				APChange = info.levelup.APChange;
				BPChange = info.levelup.BPChange;
			}
			List<LevelUpRewardItem.LevelUpRewardItemDataStruct> vos = new List<LevelUpRewardItem.LevelUpRewardItemDataStruct>();
			// Only extra entries of type 1 with a non-zero count become icons, and the loop stops
			// at the third to fit the three layouts in initRewards. If no entry qualifies,
			// showRewards stays true with an empty list.
			if (info.levelup != null && info.levelup.rewards != null && info.levelup.rewards.extra != null 
			    && info.levelup.rewards.extra.Length > 0) {
								
				showRewards = true;
							
				int itemcount = 0;
				foreach(LevelUpRewardItemVO item in info.levelup.rewards.extra)
				{
					if (item.type == 1 && item.count != 0)
					{
						LevelUpRewardItem.LevelUpRewardItemDataStruct vo = new LevelUpRewardItem.LevelUpRewardItemDataStruct();
						vo.count = item.count.ToString();
						// The texture path is built from the subtype, e.g. subtype 5 gives
						// "Item/5".
						vo.texname = "Item/" + item.subtype;
						vo.itemId = item.subtype;
						vos.Add(vo);
						itemcount++;
 
						if (itemcount >= 3)
						{
							break;
						}
					}
				}
	
				initRewards(vos);
				
				autoReceiveLabel.enabled = true;
			}
		}
		
		// adjustLayout moves the header using the flags just set. resetLayout on close must see
		// the same flags to undo the move.
		adjustLayout ();
		StartCoroutine (playAnimationSequence ());		
	}
		
		
	void OnClickClose(GameObject obj)
	{
		resetLayout ();
		// The header goes back to its start before the handler runs, so the next SetContent moves
		// it from the same place.
		this.onClickHandler (obj);
	}	
		
	IEnumerator playAnimationSequence()
	{
		// Rewards start hidden so their animation plays from a hidden state. The wings start after
		// 0.05 s, and the rewards appear 0.2 s after the wings.
		Rewards.gameObject.SetActive(false);
		yield return new WaitForSeconds (0.05f);
		
		LeftWingPivot.animation.Play ();
		RightWingPivot.animation.Play ();
		
		yield return new WaitForSeconds (0.2f);
		
		if (hasLevelUp && showRewards) {
			Rewards.gameObject.SetActive(true);
			Rewards.animation.Play();
			yield return new WaitForSeconds (0.3f);
		}

		if(hasLevelUp)
		{
			// With both bags, the card bag slides from y -162 to 0 and the points bag from -400 to
			// -138 below it. A points bag on its own takes the card bag's path, from -162 to 0.
			if(showBagItemCardSlot || showBagItemPoints)
			{
				if(showBagItemCardSlot)
				{
					GameObject itemBag1 = Instantiate (rewardItemBagPrefab) as GameObject;
					itemBag1.transform.parent = RewardBagItems.transform;
					itemBag1.transform.localScale = new Vector3 (0.9f, 0.8f, 1);
					itemBag1.transform.localPosition = new Vector3 (0, -162f, 0);
					initRewardBagItem (itemBag1.GetComponent<LevelupRewardItemBag>(), ItemBag.CardChange);
					TweenPosition.Begin (itemBag1, 0.05f, new Vector3 (0, 0, 0));
				}
				if(showBagItemPoints)
				{
					GameObject itemBag = Instantiate (rewardItemBagPrefab) as GameObject;
					itemBag.transform.parent = RewardBagItems.transform;
					itemBag.transform.localScale = new Vector3 (0.9f, 0.8f, 1);
					itemBag.transform.localPosition = new Vector3 (0, showBagItemCardSlot ? -400f : -162f, 0);
					initRewardBagItem (itemBag.GetComponent<LevelupRewardItemBag>(), ItemBag.PointsChange);
					TweenPosition.Begin (itemBag, 0.15f, showBagItemCardSlot ? new Vector3 (0, -138f, 0) : new Vector3 (0, 0, 0));
				}
			}
		}
	}
	
	/// <summary>
	/// Picks x positions by item count: one item at 0, two at -95 and 95, three at -190, 0 and 190.
	/// For example, the second of two items lands at 95. The list must hold one to three items,
	/// which the cap in SetContent keeps; an empty list creates nothing.
	/// </summary>
	void initRewards(List<LevelUpRewardItem.LevelUpRewardItemDataStruct> vos)
	{
		float[] pos1 = new float[]{ 0f};
		float[] pos2 = new float[]{ -95f, 95f};
		float[] pos3 = new float[]{ -190f, 0f, 190f};;
		float[][] pos = new float[][]{ pos1, pos2, pos3};
		
		int index = 0;
		foreach (LevelUpRewardItem.LevelUpRewardItemDataStruct item in vos)
		{
			LevelUpRewardItem rewardItem = Instantiate(this.rewardItemPrefab) as LevelUpRewardItem;
			rewardItem.gameObject.SetActive(true);
			rewardItem.transform.parent = Rewards.transform;
			rewardItem.transform.localScale = Vector3.one;
			rewardItem.transform.localPosition = new Vector3(pos[vos.Count - 1][index++], 0, 0);
			rewardItem.SetContent(item);
		}
	}
	
	/// <summary>
	/// CardChange shows the card-slot increase. PointsChange shows only the first positive value
	/// among points, AP and BP, in that order; e.g. points 0, AP 2 and BP 3 shows the AP title with
	/// 2.
	/// </summary>
	void initRewardBagItem(LevelupRewardItemBag itemBag, ItemBag t)
	{
		LevelupRewardItemBag.LevelUpRewardItemBagDataStruct vo = new LevelupRewardItemBag.LevelUpRewardItemBagDataStruct();
		switch (t)
		{
		case ItemBag.CardChange:
		{
			vo.title = DataStr.getString("levelup.card.title");
			vo.plusPoint = maxChardChange;
			vo.desc = DataStr.getString("levelup.card.description");
			vo.spriteName = "levelup_party_unlock";
		}
			break;
		case ItemBag.PointsChange:
		{
			if (pointsChange > 0)
			{
				vo.plusPoint = pointsChange;
				vo.title = DataStr.getString("levelup.points.title");
				vo.desc = DataStr.getString("levelup.points.description");
			}
			else if(APChange > 0)
			{
				vo.plusPoint = APChange;
				vo.title = DataStr.getString("levelup.ap.title");
				vo.desc = DataStr.getString("levelup.ap.description");
			}
			else
			{
				vo.plusPoint = BPChange;
				vo.title = DataStr.getString("levelup.bp.title");
				vo.desc = DataStr.getString("levelup.bp.description");
			}
			vo.spriteName = "levelup_skill_points";
		}
			break;
		}
		itemBag.SetContent(vo);
	}
	
	private void DestroyAllChildGameObject(GameObject p)
	{
		List<GameObject> children = new List<GameObject>();
		// Children are gathered into a list first and destroyed afterwards, so the transform is
		// not changed while it is being enumerated.
		foreach (Transform child in p.transform)
		{
			children.Add(child.gameObject);
		}
		children.ForEach(child => Destroy(child));
	}
	
	enum ItemPosition{
		PositionLeft,
		PositionCenterLeft,
		PositionCenter,
		PositionCenterRight,
		PositionRight
	}
	
	enum ItemBag{
		CardChange,
		PointsChange
		}
	
	void adjustLayout ()
	{
		// When exactly one kind of section shows, the header moves down 100, and with rewards
		// only, Rewards is placed 100 below the new header. With neither kind, the header moves
		// down 150; with both, nothing moves. For example, a header at y 200 with rewards only
		// ends at 100, and Rewards at 0.
		bool hasItemBags = showBagItemCardSlot || showBagItemPoints;
		if ((!showRewards && hasItemBags) || (showRewards && !hasItemBags)) {
			Vector3 pos = LevelUpHead.transform.localPosition;
			pos.y -= 100f;
			
			LevelUpHead.transform.localPosition = pos;
			if(showRewards && !hasItemBags)
			{
				pos = LevelUpHead.transform.localPosition;
				pos.y -= 100f;
				
				Rewards.transform.localPosition = pos;
			}
		} else if (!showRewards && !hasItemBags) {
			Vector3 pos = LevelUpHead.transform.localPosition;
			pos.y -= 150f;
			
			LevelUpHead.transform.localPosition = pos;
		}
	}
	
	void resetLayout ()
	{
		// Reverses the header moves made by adjustLayout, so the flags must be unchanged since
		// SetContent.
		bool hasItemBags = showBagItemCardSlot || showBagItemPoints;
		if ((!showRewards && hasItemBags) || (showRewards && !hasItemBags)) {
			Vector3 pos = LevelUpHead.transform.localPosition;
			pos.y += 100f;
			
			LevelUpHead.transform.localPosition = pos;
			if(showRewards && !hasItemBags)
			{
				pos = LevelUpHead.transform.localPosition;
				pos.y += 100f;
				
				Rewards.transform.localPosition = pos;
			}
		} else if (!showRewards && !hasItemBags) {
			Vector3 pos = LevelUpHead.transform.localPosition;
			pos.y += 150f;
			
			LevelUpHead.transform.localPosition = pos;
		}
	}
}
