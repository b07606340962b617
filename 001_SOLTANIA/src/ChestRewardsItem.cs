/*
 * Fills one reward row from a goods entry. The count label is always set, then the name and icon
 * depend on the type: virtual goods use the VItem config, items use the item path config, and
 * cards use card data. Any other type leaves the name and icon as they were.
 */
using UnityEngine;
using System;

public class ChestRewardsItem : MonoBehaviour
{
	public UILabel itemName;

	public EXT_UITexture itemIcon;
	public OTA_UITexture ota_icon;

	public UILabel itemCount;

	public UISprite itemIconSprite;

	public void SetContent(CommonGoodsVO item)
	{
		HDebug.Log("item type: " + item.type + ", item subtype: " + item.subtype);
		// Set before the switch, so the count shows even when a lookup below fails.
		itemCount.text = "x " + item.count.ToString();

		switch (item.type) {
		case ((int)TPShopItemType.VITEM):
			ResourcePathConfig.VItemConfig vConfig = ResourcePathConfig.GetVItemConfig(item.subtype);
			// With no config the row keeps only its count.
			if (vConfig == null) break;
			itemName.text = DataStr.getString(vConfig.name);
			itemIcon.gameObject.SetActive(false);

			// A sprite icon is preferred; the one named config falls back to a texture path, and
			// any other config shows no icon because itemIcon was hidden.
			if (!String.IsNullOrEmpty(vConfig.iconNameInSprite) && itemIconSprite != null) {
				itemIconSprite.spriteName = vConfig.iconNameInSprite;
				itemIconSprite.gameObject.SetActive(true);
			} else if (vConfig.name == "vitem.name_3.sub_22") {
				itemIcon.gameObject.SetActive(true);
				itemIcon.setTexturePath("VItem/3/22");
			}
			break;
		case ((int)TPShopItemType.ITEM):
			string iteName = String.Empty, itemInfo = String.Empty, itemPic = String.Empty;
			ResourcePathConfig.ItemPathConfig((int)TPShopItemType.ITEM, item.subtype, ref iteName, ref itemInfo, ref itemPic);
			// OTA items load into ota_icon, all others into itemIcon.
			if (!ResourcePathConfig.IsOTAItem(item.subtype)) {
				itemIcon.setTexturePath(itemPic);
			} else {
				ota_icon.SetMiscRes(itemPic, false, AssetPoolId.DEFAULT);
			}
			itemName.text = iteName;
			if (itemIconSprite != null) {
				itemIconSprite.gameObject.SetActive(false);
			}
			break;
		case ((int)TPShopItemType.CARD):
			GDS_CardVO cgds = GDSProxy.Instance.gds_GetCard(item.subtype);
			// An unknown card id leaves the row with its count only.
			if (cgds != null) {
				// The resource version for the card image id is passed to SetCardRes along with
				// the 126×126 size and pool.
				int imageActualVersion = GDSProxy.Instance.GetOTAResVersion(cgds.imgID.ToString(), "0");
				ota_icon.SetCardRes(cgds.imgID.ToString(), Card.CardSizeT.SIZE_126_126, imageActualVersion, AssetPoolId.CARD_126, false);
				itemName.text = DataStr.getString("card.name." + item.subtype);
				if (itemIconSprite != null) {
					itemIconSprite.gameObject.SetActive(false);
				}
			}
			break;
		}
	}
}
