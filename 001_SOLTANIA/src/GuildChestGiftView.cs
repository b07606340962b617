using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// What came out of an opened chest: one row per item. Shown by the gift box (module_chest_gift)
/// and by the guild gift page after GuildService.collectChest. Close goes to the mediator when it
/// has one, and to the gift page above it (CollectChestCallback) when there is one.
/// </summary>
public class GuildChestGiftView : MonoBehaviour
{
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";

	public IActionHandler actionHandler;
	public UILabel titleLabel;
	public UIGrid grid;
	public GiftBoxItem itemPrefab;
	public GameObject closeButton;

	private List<GiftBoxItem> items = new List<GiftBoxItem>();

	void Start()
	{
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(GuildChestItemsVO vo)
	{
		PrideRo.Utils.SetLabel(titleLabel, DataStr.getString("guild.gift.level") + " " + vo.level);
		SetContent(vo.guildChest);
	}

	public void SetContent(GiftBoxResultVO vo)
	{
		foreach (GiftBoxItem item in items)
		{
			DestroyImmediate(item.gameObject);
		}
		items.Clear();
		if (vo == null || vo.chest == null)
		{
			return;
		}
		foreach (GiftBoxItemVO itemVO in vo.chest)
		{
			if (itemVO == null)
			{
				continue;
			}
			if (itemVO.from == null)
			{
				itemVO.from = string.Empty;
			}
			GiftBoxItem item = Instantiate(itemPrefab) as GiftBoxItem;
			item.transform.parent = grid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.SetContent(itemVO, null);
			item.SetDisable();
			items.Add(item);
		}
		grid.Reposition();
	}

	void OnCloseClicked(GameObject go)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
		}
		SendMessageUpwards("CollectChestCallback", gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
