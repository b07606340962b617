/*
 * A reward slot on the collection screen that shows owned versus required count and passes clicks
 * to whatever is set in onClickSelectButton. Awake saves the label's starting color so that
 * SetContent can restore it after turning the count red.
 */
using System;
using UnityEngine;

public class CollectionItemObj : ItemObj
{
	public GameObject selectButton;

	public int itemId;

	public int selectedGid;

	public Color textColor;

	public RewardBaseVO vo;

	public Action<CollectionItemObj> onClickSelectButton;

	private void Awake()
	{
		UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickItem);
		this.textColor = this.l_num.color;
	}

	public void HasCard(bool hasCard, bool showPlus)
	{
		this.selectButton.SetActive(showPlus);
		this.image.color = ((!hasCard) ? Color.gray : Color.white);
	}

	private void OnClickItem(GameObject go)
	{
		if (this.onClickSelectButton != null)
		{
			this.onClickSelectButton(this);
		}
	}

	public void SetContent(RewardBaseVO vo)
	{
		base.SetContent(vo);
		this.itemId = vo.subtype;
		this.vo = vo;
		// The count turns red when the player is short. For example, own 2 with count 5 shows
		// "2/5" in red, while 5/5 keeps the saved color.
		this.l_num.color = ((vo.own < vo.count) ? Color.red : this.textColor);
		this.l_num.text = vo.own + "/" + vo.count;
	}
}
