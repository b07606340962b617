/*
 * The help screen, from the help table of the game data (GDSVO.help, groups of GDS_HelpItem). The
 * side list holds, per group, a HelpLabel with the group's label and a HelpButton per entry (its
 * buttonId; 99 opens the support page and 100 the feedback page, the others are topics).
 * UpdateContent shows the topic with that buttonId: its title, and its content with one HelpLabel
 * per paragraph (paragraphs separated by line breaks). The table's texts are string keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpView : MonoBehaviour
{
	public HelpSideList sideList;
	public HelpLabel groupPrefab;
	public HelpButton buttonPrefab;
	public UILabel titleLabel;
	public DScrollList contentList;
	public HelpLabel paragraphPrefab;

	private List<HelpButton> buttons = new List<HelpButton>();
	private Dictionary<int, GDS_HelpItem> topics = new Dictionary<int, GDS_HelpItem>();
	private int firstTopic = -1;

	/// <summary>
	/// Builds the side list once and shows the first topic.
	/// </summary>
	public void SetContent()
	{
		Dictionary<string, GDS_HelpItem[]> help = GDSProxy.Instance.gdsVO != null ? GDSProxy.Instance.gdsVO.help : null;
		if (buttons.Count == 0 && help != null)
		{
			foreach (GDS_HelpItem[] group in help.Values)
			{
				if (group == null || group.Length == 0)
				{
					continue;
				}
				HelpLabel label = Instantiate(groupPrefab) as HelpLabel;
				label.setName(DataStr.getString(group[0].label));
				sideList.AddItem(label.gameObject);
				foreach (GDS_HelpItem item in group)
				{
					HelpButton button = Instantiate(buttonPrefab) as HelpButton;
					button.gameObject.name = "topic_" + item.buttonId;
					button.setID(item.buttonId);
					button.setName(DataStr.getString(item.button));
					sideList.AddItem(button.gameObject);
					buttons.Add(button);
					topics[item.buttonId] = item;
					if (firstTopic < 0 && item.buttonId != 99 && item.buttonId != 100)
					{
						firstTopic = item.buttonId;
					}
				}
			}
		}
		UpdateContent(firstTopic);
	}

	public void UpdateContent(int id)
	{
		GDS_HelpItem topic;
		if (!topics.TryGetValue(id, out topic))
		{
			return;
		}
		foreach (HelpButton button in buttons)
		{
			button.MarkAsSelected(id);
		}
		titleLabel.text = DataStr.getString(topic.title);
		contentList.RemoveAll();
		foreach (string paragraph in DataStr.getString(topic.content).Split('\n'))
		{
			HelpLabel label = Instantiate(paragraphPrefab) as HelpLabel;
			label.setName(paragraph);
			contentList.AddItem(label.gameObject);
		}
	}
}
