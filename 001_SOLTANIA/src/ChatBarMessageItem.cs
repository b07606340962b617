/*
 * Shows one chat message as "sender : text" with its short time, and shortens text wider than
 * DOT_FONT_WIDTH to the longest prefix that fits, followed by "... ". The label refreshes when
 * Message is assigned and again on enable, because labels that are inactive in the hierarchy are
 * skipped.
 */
using UnityEngine;

public class ChatBarMessageItem : UIPanel
{
	public UILabel Label;

	public UILabel lTime;

	private ChatMessageVO message;

	private GameObject go_Label;

	public int DOT_FONT_WIDTH = 500;

	private void Awake()
	{
		go_Label = Label.gameObject;
	}

	public ChatMessageVO Message
	{
		get
		{
			return message;
		}
		set
		{
			message = value;
			UpdateLabel();
		}
	}

	private void OnEnable()
	{
		updateMessage();
	}

	public void updateMessage()
	{
		if (message != null)
		{
			UpdateLabel();
		}
	}

	private void UpdateLabel()
	{
		string text = message.sender.name + " : " + message.Text;
		if (!(Label == null) && !(go_Label == null) && go_Label.activeInHierarchy)
		{
			lTime.text = message.Time.ToShortTimeString();
			Label.text = text;
			int num = 0;
			int num2 = text.Length;
			string text2 = string.Empty;
			float x = Label.transform.localScale.x;
			Vector2 vector = Label.relativeSize * x;
			if (vector.x > (float)DOT_FONT_WIDTH)
			{
				// Binary search over prefix length: num2 ends as the longest length whose scaled
				// width fits. For example, if 25 of 40 characters fit, those 25 characters plus
				// the dots are shown.
				while (num <= num2)
				{
					int num3 = (num + num2) / 2;
					text2 = text.Substring(0, num3);
					Label.text = text2;
					vector = Label.relativeSize * x;
					if (vector.x > (float)DOT_FONT_WIDTH)
					{
						num2 = num3 - 1;
						continue;
					}
					num = num3 + 1;
				}
				text2 = text.Substring(0, Mathf.Max(num2, 0));
				Label.text = text2 + "... ";
			}
			else
			{
				Label.text = text;
			}
		}
	}
}
