/*
 * The achievement screen: a scrolling table of achievements in three sections, each under an
 * AchievementTitleView heading: ready to claim, in progress, claimed. An achievement whose
 * DependencyAchievementID names another achievement of the list stays hidden until that one is
 * claimed. While entries expand or collapse their reward lists (AddExpandingItemsNumber and
 * DecreaseExpandingItemsNumber keep count) the table is laid out every frame, so the entries below
 * follow them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementView : MonoBehaviour
{
	public AchievementTitleView TitlePrefab;
	public AchievementItemView ItemPrefab;
	public UITable Table;
	public UIDraggablePanel DragPanel;

	private List<GameObject> entries = new List<GameObject>();
	private int expandingItems;

	void Update()
	{
		if (expandingItems > 0)
		{
			Table.Reposition();
		}
	}

	void OnDisable()
	{
		ReleaseIcons();
	}

	public void AddExpandingItemsNumber()
	{
		expandingItems++;
	}

	public void DecreaseExpandingItemsNumber()
	{
		if (expandingItems > 0)
		{
			expandingItems--;
		}
		if (expandingItems == 0)
		{
			Table.Reposition();
		}
	}

	public void SetContent(AchievementVO vo, bool resetPosition)
	{
		Clear();
		List<AchievementItemVO> ready = new List<AchievementItemVO>();
		List<AchievementItemVO> running = new List<AchievementItemVO>();
		List<AchievementItemVO> claimed = new List<AchievementItemVO>();
		if (vo.items != null)
		{
			foreach (AchievementItemVO item in vo.items)
			{
				if (IsWaitingForDependency(item, vo.items))
				{
					continue;
				}
				if (item.IsClaimed())
				{
					claimed.Add(item);
				}
				else if (item.IsCompleted())
				{
					ready.Add(item);
				}
				else
				{
					running.Add(item);
				}
			}
		}
		AddSection("achievement.title.ready", ready);
		AddSection("achievement.title.progress", running);
		AddSection("achievement.title.claimed", claimed);

		Table.Reposition();
		if (resetPosition)
		{
			DragPanel.ResetPosition();
		}
	}

	static bool IsWaitingForDependency(AchievementItemVO item, AchievementItemVO[] all)
	{
		foreach (AchievementItemVO other in all)
		{
			if (other != item && other.ID == item.DependencyAchievementID)
			{
				return !other.IsClaimed();
			}
		}
		return false;
	}

	void AddSection(string titleKey, List<AchievementItemVO> items)
	{
		if (items.Count == 0)
		{
			return;
		}
		AchievementTitleView title = Instantiate(TitlePrefab) as AchievementTitleView;
		Attach(title.gameObject);
		title.SetContent(DataStr.getString(titleKey));
		foreach (AchievementItemVO item in items)
		{
			AddItem(item);
		}
	}

	/// <summary>
	/// The entry's triggers answer clicks through their UIEventListener, which the entry looks up.
	/// </summary>
	protected virtual void AddItem(AchievementItemVO vo)
	{
		AchievementItemView item = Instantiate(ItemPrefab) as AchievementItemView;
		item.Owner = this;
		UIEventListener.Get(item.ShowRewardsTrigger);
		UIEventListener.Get(item.ClaimTrigger);
		Attach(item.gameObject);
		item.SetContent(vo, false);
	}

	/// <summary>
	/// Names carry the creation order, so a sorted table keeps it.
	/// </summary>
	protected void Attach(GameObject obj)
	{
		obj.name = entries.Count.ToString("D3");
		obj.transform.parent = Table.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		entries.Add(obj);
	}

	/// <summary>
	/// Entries hand their icons back to the asset pool (their SetActive(false)).
	/// </summary>
	void ReleaseIcons()
	{
		foreach (GameObject entry in entries)
		{
			entry.SendMessage("SetActive", false, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Clear()
	{
		ReleaseIcons();
		foreach (GameObject entry in entries)
		{
			entry.transform.parent = null;
			Destroy(entry);
		}
		entries.Clear();
		expandingItems = 0;
	}
}
