using UnityEngine;

/// <summary>
/// One chest of the guild gift page: its name and icon from the guild chest table and a collect
/// button. Collecting asks the server (GuildService.collectChest); the page shows what came out and
/// then calls Refresh, which marks the chest collected.
/// </summary>
public class GuildGiftItem : MonoBehaviour
{
	public UILabel nameLabel;
	public EXT_UITexture icon;
	public UIImageButton collectButton;
	public UILabel collectLabel;
	public GuildGiftPageView parentView;

	private GuildGiftItemVO vo;

	void Start()
	{
		UIEventListener.Get(collectButton.gameObject).onClick = OnCollectClicked;
	}

	public void SetContent(GuildGiftItemVO item, int curGiftPoints)
	{
		vo = item;
		GDS_GuildChest chest = null;
		if (GuildProxy.GuildChest != null)
		{
			foreach (GDS_GuildChest c in GuildProxy.GuildChest)
			{
				if (c != null && c.chestId == item.chestid)
				{
					chest = c;
				}
			}
		}
		PrideRo.Utils.SetLabel(nameLabel, chest != null ? DataStr.getString(chest.key) : DataStr.getString("item.name." + item.chestid));
		icon.setTexturePath(TextureManager.Instance.GetItemPath(item.chestid.ToString()), false);
		Refresh(item.state != 0);
	}

	public void Refresh()
	{
		vo.state = 1;
		Refresh(true);
	}

	private void Refresh(bool collected)
	{
		collectButton.isEnabled = !collected;
		PrideRo.Utils.SetLabel(collectLabel, DataStr.getString(collected ? "giftbox.collected" : "giftbox.collect"));
	}

	void OnCollectClicked(GameObject go)
	{
		if (vo == null || vo.state != 0)
		{
			return;
		}
		parentView.collectedItem = this;
		GuildProxy gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
		gp.CollectChest(vo.id.ToString());
	}
}
