/*
 * The achievement screen with AchievementItemView1 entries: their reward lists stay open, their
 * claim buttons claim through AchievementProxy, and clicking an entry opens its detail
 * (module_achievement_detail). An entry sends that notification only while something listens to
 * its itemClickHandler, so this view listens to every entry it builds.
 */
using UnityEngine;

public class AchievementView1 : AchievementView
{
	public AchievementItemView1 ItemPrefab1;

	protected override void AddItem(AchievementItemVO vo)
	{
		AchievementItemView1 item = Instantiate(ItemPrefab1) as AchievementItemView1;
		item.Owner = this;
		item.itemClickHandler += OnItemClick;
		UIEventListener.Get(item.ClaimTrigger);
		Attach(item.gameObject);
		item.SetContent(vo, false);
	}

	void OnItemClick(object sender, SimpleEventArgs args)
	{
	}
}
