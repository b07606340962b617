/*
 * A popup that shows a row of reward cards and items. SetContent destroys earlier rewards, sets
 * the screen mask, and creates one prefab instance per reward from either an AchievementItemVO or
 * a QuestRewardNewVO array. It then lays the instances out in a horizontal row centred on the root
 * and slides the popup in with a TweenPosition. A click raises actionHandler, and
 * OnFinishedHandler later runs the one-shot onFinished callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ToasterView : MonoBehaviour
{

	public Card CardPrefab;
	public ItemObj ItemPrefab;
	public UILabel lb_content;
	public GameObject RewardsListRoot;
	public EventHandler<EventArgs> actionHandler;
	public Action onFinished;
	public int RewardItemsSpace;
	private List<GameObject> RewardsList;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnClick()
	{
		OnAniFinish();
	}

	/// <summary>
	/// GetRewards splits the achievement's rewards into cards and other rewards. Items are added
	/// before cards, which fixes their left-to-right order in the row.
	/// </summary>
	private void SetContentFromAchievementItemVO(AchievementItemVO vo)
	{
		List<GDS_CardVO> cards = new List<GDS_CardVO> ();
		List<RewardBaseVO> rewards = new List<RewardBaseVO> ();
		vo.GetRewards (ref cards, ref rewards);
		foreach (RewardBaseVO r in rewards) {
			AddItem (r);
		}
		foreach (GDS_CardVO c in cards) {
			AddCard (c);
		}
	}

	/// <summary>
	/// A reward with a card entry is shown as a card looked up by id, and skipped if that lookup
	/// returns null. Otherwise its extra reward is shown as an item. Either way, the reward's count
	/// is copied onto the displayed object.
	/// </summary>
	private void SetContentFromReward(QuestRewardNewVO[] vo)
	{
		foreach (QuestRewardNewVO reward in vo)
		{
			if(reward.card != null)
			{
				var card = GDSProxy.Instance.gds_GetCard(reward.card.id);
				if (card != null) {
					card.count = reward.count;
					AddCard(card);
				}
			}
			else if (reward.extra != null)
			{
				reward.extra.count = reward.count;
				AddItem(reward.extra);
			}
		}
	}
	
	public void SetContent(object obj, bool isMask = false, Action handler = null)
	{
		// Items from an earlier call are destroyed and the list emptied, so rewards don't pile up
		// from one toast to the next.
		if (RewardsList == null) {
			RewardsList = new List<GameObject>();
		} else {
			ReleaseItems();
			RewardsList.RemoveRange(0, RewardsList.Count);
		}
		if(isMask){
			MainContainer.ShowScreenMask(true);
		}else{
			MainContainer.ShowScreenMask(false);
		}
		if (obj is AchievementItemVO) {
			SetContentFromAchievementItemVO(obj as AchievementItemVO);
		} else if (obj is QuestRewardNewVO[]) {
			SetContentFromReward(obj as QuestRewardNewVO[]);
		} else {
			// Any other content type stops here, after the clear and the mask change, so no
			// layout, animation or handler change happens.
			return;
		}
		// A null handler leaves any earlier onFinished in place.
		if (handler != null) {
			onFinished = handler;
		}
		ItemsAutoLayout ();
		PlayAnim ();
	}

	void AddItem(RewardBaseVO rvo){
		var item = Instantiate(ItemPrefab) as ItemObj;
		rvo.fixData();
		AttachRewardItem (item.gameObject);
		item.SetContent(rvo);
	}

	void AddCard(GDS_CardVO cvo) {
		var newCard = Instantiate(CardPrefab) as Card;
		// The count label is created on each card at runtime. It takes its font from lb_content
		// and is anchored at the card's bottom right.
		var lb_number = NGUITools.AddWidget<UILabel>(newCard.gameObject);
		lb_number.font = lb_content.font;
		lb_number.transform.localScale = new Vector3(25, 25, 1);
		lb_number.pivot = UIWidget.Pivot.BottomRight;
		lb_number.transform.localPosition = new Vector3(38, -42, -20);
		newCard.lb_num = lb_number;
		var deckItem = cvo.ToDeckItemVO();
		deckItem.count = cvo.count;
		AttachRewardItem(newCard.gameObject);
		newCard.SetContent(deckItem, null, false, false);
	}

	/// <summary>
	/// 将奖品的UInGameObject挂在奖品父节点上
	/// </summary>
	/// <param name="obj"></param>
	private void AttachRewardItem(GameObject obj)
	{
		RewardsList.Add (obj);

		// 保存物体的相对位置
		var orgPos = obj.transform.localPosition;
		// 保存物体初始缩放比例
		var orgScale = obj.transform.localScale;

		// Changing the parent keeps the world transform, so the saved local position and scale are
		// written back afterwards, with z moved back one unit.
		obj.transform.parent = RewardsListRoot.transform;
		// 调整物体
		// z 坐标往后移一个单位
		obj.transform.localPosition = new Vector3(orgPos.x, orgPos.y, orgPos.z - 1);
		obj.transform.localScale = orgScale;
	}

	/// <summary>
	/// 计算奖品相对位置参数，设置奖品的父节点
	/// </summary>
	private void ItemsAutoLayout()
	{
		// 初始偏移量
		var posOffset = 0f;
		// Inactive rewards take no space. Example: two rewards 100 and 80 wide with
		// RewardItemsSpace 10 sit at x 0 and x 110. posOffset ends at 200, so the root moves left
		// by 100.
		foreach(var rwd in RewardsList)
		{
			if(!rwd.activeInHierarchy)
				continue;
			// 设置奖品的相对位置
			rwd.transform.localPosition = new Vector3(posOffset, 0, 0);

			// 计算偏移量
			var rwdSize = NGUIMath.CalculateRelativeWidgetBounds(rwd.transform).size;
			// 卡片的局部右坐标值（+偏移值），作为父节点的相对坐标
			posOffset += rwdSize.x + RewardItemsSpace;
		}
		// posOffset是奖品的总宽度， / 2 是奖品父节点的相对坐标中点
		// 设置奖品父节点相对于弹窗的中心点
		RewardsListRoot.transform.localPosition = new Vector3(
			RewardsListRoot.transform.localPosition.x - posOffset / 2,
			RewardsListRoot.transform.localPosition.y
		);
	}

	public void ReleaseItems()
	{
		foreach(var rwd in RewardsList)
		{
			HDebug.Log("ITEM CLEAR\n");
			DestroyObject ( rwd );
		}
		// Restoring the root's x here keeps the relative shift in ItemsAutoLayout from adding up
		// across calls.
		RewardsListRoot.transform.localPosition = new Vector3 (490,  RewardsListRoot.transform.localPosition.y);
	}

	public void PlayAnim()
	{
		// The popup moves from 128 units below -screenHeight to 400 units above it, at z -400. It
		// does not move if no TweenPosition is attached.
		var start = new Vector3 (0, -UIRoot.screenHeight-128, -400);
		var end = new Vector3 (0, -UIRoot.screenHeight+400, -400);
		HDebug.Log("Screen width:"+UIRoot.screenWidth+", height:"+UIRoot.screenHeight);
		
		var tweenComp = gameObject.GetComponent<TweenPosition>();
		if (tweenComp != null)
		{
			tweenComp.from = start;
			tweenComp.to = end;
			tweenComp.Play(true);
		}
		HDebug.Log (" start:" + start);
		HDebug.Log (" end:" + end);
	}

	public void OnAniFinish()
	{
		
		if (actionHandler != null)
		{
			actionHandler(this, EventArgs.Empty);
		}
	}
	
	public void OnFinishedHandler()
	{
		// Needs a TweenAlpha on the same object. onFinished is cleared after it runs, so it fires
		// at most once for each handler supplied.
		gameObject.GetComponent<TweenAlpha>().Reset();
		if(onFinished != null){
			onFinished();
		}
		onFinished = null;
	}
}
