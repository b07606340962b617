/*
 * The help screen: one HelpButton per entry of topicIds in the side list (99 opens the support
 * page, 100 the feedback page, any other id is a topic) and the chosen topic's text beside it,
 * one HelpLabel per paragraph. Titles are the strings "help.title.<id>", texts
 * "help.content.<id>" with paragraphs separated by line breaks.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpView : MonoBehaviour
{
	public int[] topicIds = { 1, 2, 3, 4, 5, 99, 100 };
	public HelpSideList sideList;
	public HelpButton buttonPrefab;
	public UILabel titleLabel;
	public DScrollList contentList;
	public HelpLabel labelPrefab;

	private List<HelpButton> buttons = new List<HelpButton>();

	/// <summary>
	/// Builds the topic buttons once and shows the first topic.
	/// </summary>
	public void SetContent()
	{
		if (buttons.Count == 0)
		{
			foreach (int id in topicIds)
			{
				HelpButton button = Instantiate(buttonPrefab) as HelpButton;
				button.gameObject.name = "topic_" + id;
				button.setID(id);
				button.setName(DataStr.getString("help.title." + id));
				sideList.AddItem(button.gameObject);
				buttons.Add(button);
			}
		}
		if (topicIds.Length > 0)
		{
			UpdateContent(topicIds[0]);
		}
	}

	public void UpdateContent(int id)
	{
		foreach (HelpButton button in buttons)
		{
			button.MarkAsSelected(id);
		}
		titleLabel.text = DataStr.getString("help.title." + id);
		contentList.RemoveAll();
		foreach (string paragraph in DataStr.getString("help.content." + id).Split('\n'))
		{
			HelpLabel label = Instantiate(labelPrefab) as HelpLabel;
			label.setName(paragraph);
			contentList.AddItem(label.gameObject);
		}
	}
}
