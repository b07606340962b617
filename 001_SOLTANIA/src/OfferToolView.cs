/*
 * Fills the offer popup with a title, a description and a numbered text list of rewards.
 * Currencies come first in a fixed order, then up to five cards and items combined, which are also
 * laid out as icons. The item list is placed under the description by its measured height. The
 * scroll panel's clip range, drag collider and corner anchor switch between a small and a large
 * layout depending on whether any icon is shown. Clicks are reported to the action handler, which
 * the mediator sets.
 */
using System.Collections.Generic;
using ValnoVia.Core;
using PrideRo;
using UnityEngine;

public class OfferToolView : UIPanel
{
	public const string OT_CLOSE = "ot_close";

	public IActionHandler actionHandler;

	public CountDownLabel cdTimeLabel;

	public UILabel l_title;

	public UILabel l_desc;

	public UILabel l_itemName;

	public OTA_UITexture leftTexutre;

	/// <summary>
	/// Caps for cards, items and both together; with 5 each, the combined cap of 5 is the one that
	/// limits.
	/// </summary>
	private int cardshowcount = 5;

	private int itemshowcount = 5;

	private int rewardshowcount = 5;

	/// <summary>
	/// x and y are the clip centre, z and w the width and height, as AjustPanelClippingRange reads
	/// them.
	/// </summary>
	private Vector4 clipRangeSmall = new Vector4(733f, -257f, 360f, 340f);

	private Vector4 clipRangeLarge = new Vector4(733f, -300f, 360f, 426f);

	public List<CommonReward> m_rewardItems;

	public UIPanel m_clipPanel;

	public Transform m_bottomrightTrans;

	public Transform m_scrollViewTrans;

	public BoxCollider m_dragCollider;

	public void DoEnable(string bgname)
	{
		leftTexutre.texture.material = null;
		leftTexutre.SetMiscRes(bgname, true);
	}

	public void setContent(OfferToolVO otvo)
	{
		m_bottomrightTrans.parent.localPosition = Vector3.zero;
		Utils.SetLabel(l_title, otvo.title);
		Utils.SetLabel(l_desc, otvo.desc);
		// Running list number, advanced by GetRewardIndexString for each line.
		int index = 1;
		string text = string.Empty;
		if (otvo.reward.gems > 0)
		{
			string str = text;
			// The numeric suffix picks the localized currency name; each non-zero currency adds
			// one line.
			text = str + GetRewardIndexString(ref index) + DataStr.getString("vitem.name_3.sub_" + 6) + " x " + otvo.reward.gems;
		}
		if (otvo.reward.gold > 0)
		{
			string str2 = text;
			text = str2 + GetRewardIndexString(ref index) + DataStr.getString("vitem.name_3.sub_" + 4) + " x " + otvo.reward.gold;
		}
		if (otvo.reward.AP > 0)
		{
			string str3 = text;
			text = str3 + GetRewardIndexString(ref index) + DataStr.getString("vitem.name_3.sub_" + 1) + " x " + otvo.reward.AP;
		}
		if (otvo.reward.BP > 0)
		{
			string str4 = text;
			text = str4 + GetRewardIndexString(ref index) + DataStr.getString("vitem.name_3.sub_" + 2) + " x " + otvo.reward.BP;
		}
		if (otvo.reward.friendPoint > 0)
		{
			string str5 = text;
			text = str5 + GetRewardIndexString(ref index) + DataStr.getString("vitem.name_3.sub_" + 5) + " x " + otvo.reward.friendPoint;
		}
		if (otvo.reward.EXP > 0)
		{
			string str6 = text;
			text = str6 + GetRewardIndexString(ref index) + DataStr.getString("vitem.name_3.sub_" + 3) + " x " + otvo.reward.EXP;
		}
		// Example: 3 cards and 4 items give 3 + 4 = 7, capped to 5, so all 3 cards and the first 2
		// items are kept.
		int num = ((otvo.reward.card != null && otvo.reward.card.Length != 0) ? Mathf.Min(cardshowcount, otvo.reward.card.Length) : 0) + ((otvo.reward.item != null && otvo.reward.item.Length != 0) ? Mathf.Min(itemshowcount, otvo.reward.item.Length) : 0);
		num = Mathf.Min(num, rewardshowcount);
		QuestRewardNewVO[] array = new QuestRewardNewVO[num];
		int num2 = 0;
		if (otvo.reward.card != null)
		{
			int num3 = Mathf.Min(cardshowcount, otvo.reward.card.Length);
			for (int i = 0; i < num3; i++)
			{
				// Stops filling once the combined cap is reached; cards take slots before items.
				if (num2 < num)
				{
					array[num2] = new QuestRewardNewVO();
					array[num2].card = otvo.reward.card[i];
					array[num2].count = otvo.reward.card[i].count;
				}
				else
				{
					break;
				}
				num2++;
			}
		}
		if (otvo.reward.item != null)
		{
			int num4 = Mathf.Min(itemshowcount, otvo.reward.item.Length);
			for (int j = 0; j < num4; j++)
			{
				if (num2 < num)
				{
					array[num2] = new QuestRewardNewVO();
					array[num2].extra = new RewardItemVO();
					// Items are wrapped as extra rewards with type 1 and the item id as subtype.
					array[num2].extra.type = 1;
					array[num2].extra.subtype = otvo.reward.item[j].itemId;
					array[num2].count = otvo.reward.item[j].count;
				}
				else
				{
					break;
				}
				num2++;
			}
		}
		for (int k = 0; k < array.Length; k++)
		{
			// Kept cards and items also get text lines, numbered after the currencies.
			if (array[k].card != null)
			{
				string str7 = text;
				text = str7 + GetRewardIndexString(ref index) + DataStr.getString("card.name." + array[k].card.id) + " x " + array[k].count;
			}
			else if (array[k].extra != null)
			{
				string str8 = text;
				text = str8 + GetRewardIndexString(ref index) + DataStr.getString("item.name." + array[k].extra.subtype) + " x " + array[k].count;
			}
		}
		Utils.SetLabel(l_itemName, text);
		Vector3 localPosition = l_itemName.transform.localPosition;
		// Description y minus its scaled height, plus 10 units, puts the item list just below the
		// description.
		localPosition.y = l_desc.transform.localPosition.y - NGUIMath.CalculateRelativeWidgetBounds(l_desc.transform).size.y * l_desc.transform.localScale.y + 10f;
		l_itemName.transform.localPosition = localPosition;
		SortShowItems(array);
		AjustPanelClippingRange(array.Length > 0);
	}

	private string GetRewardIndexString(ref int index)
	{
		string result = string.Empty;
		// Numbers below 10 get three trailing spaces and later ones one; index is advanced after
		// the comparison, so 9 yields "9." plus three spaces and leaves index at 10.
		result = "\n  " + index + "." + ((index++ < 10) ? "   " : " ");
		return result;
	}

	private void SortShowItems(QuestRewardNewVO[] voArray)
	{
		// Icons sit 80 units apart and are centred on x 0: for 3 icons the span is 240, giving x
		// at -80, 0 and 80.
		float num = 80f;
		float num2 = num * (float)voArray.Length;
		float num3 = num;
		for (int i = 0; i < voArray.Length; i++)
		{
			// m_rewardItems needs at least as many entries as voArray, which holds at most 5 here.
			m_rewardItems[i].SetContent(voArray[i]);
			m_rewardItems[i].transform.localPosition = new Vector3((0f - num2) / 2f + num / 2f + num3 * (float)i, 0f, 0f);
		}
		for (int j = 0; j < m_rewardItems.Count; j++)
		{
			// Slots beyond the shown rewards are hidden.
			m_rewardItems[j].gameObject.SetActive(j < voArray.Length);
		}
	}

	private void AjustPanelClippingRange(bool bsmall)
	{
		// Any icon selects the small clip range; none selects the large one.
		Vector4 vector = ((!bsmall) ? clipRangeLarge : clipRangeSmall);
		m_clipPanel.clipRange = vector;
		m_dragCollider.center = new Vector3(vector.x, vector.y, 0f);
		m_dragCollider.size = new Vector3(vector.z, vector.w, 0f);
		// Puts the corner anchor at the clip rectangle's bottom-right, one unit above the bottom
		// edge.
		m_bottomrightTrans.localPosition = new Vector3(vector.x + vector.z / 2f, vector.y - vector.w / 2f + 1f, 0f);
		// Vertical scale is the height ratio to the small range: 1 for small, 426/340 for large.
		m_scrollViewTrans.localScale = new Vector3(1f, vector.w / clipRangeSmall.w, 1f);
	}

	protected void onClick()
	{
		if (actionHandler != null)
		{
			// A non-close click sends an empty action, which the mediator handles by opening the
			// offer's target.
			actionHandler.handleAction(string.Empty, null, this);
		}
	}

	protected void onClose()
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("ot_close", null, this);
		}
	}
}
