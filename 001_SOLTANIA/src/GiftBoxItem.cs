/*
 * Shows one gift box entry with name, icon, count, source text and a claim button, and reports the
 * claim through a callback given in SetContent. The entry's type picks how the icon and name are
 * found: an item texture, a card image loaded through the OTA texture, or a built login reward.
 * SetDisable marks the entry claimed, and IsClaimed reads that state back from the button's
 * collider.
 */
using UnityEngine;
using PrideRo;

public class GiftBoxItem : MonoBehaviour
{
	public UILabel itemName;
	public EXT_UITexture itemIcon;
	public UILabel itemDesc;
	public UILabel itemCount;
	public UIImageButton button;
	public UILabel buttonText;

	public OTA_UITexture ota_icon;
		
	public GiftBoxItemVO itemData;

	public ClaimClick onClaimClick;

	public delegate void ClaimClick (GiftBoxItemVO item);

	void Awake ()
	{
		if (button != null)
			UIEventListener.Get (button.gameObject).onClick = OnClickClaim;
	}

	public void SetContent (GiftBoxItemVO item, ClaimClick callback)
	{
		itemData = item;
		// A count of 0 or less shows no count text.
		if (item.count > 0)
			itemCount.text = "x " + item.count;
		else
			itemCount.text = string.Empty;
		switch (itemData.source) {
		case "4":
			buttonText.text = DataStr.getString ("common.open");//"Open";
			itemDesc.text = string.Empty;
			break;
		case "5":
			buttonText.text = DataStr.getString ("giftbox.collect");//"Collect";
			itemDesc.text = string.Empty;
			break;
		default:
			buttonText.text = DataStr.getString ("giftbox.collect");//"Collect";
			itemDesc.text = string.Empty;
			break;
		}
		// Daily login entries format their text with the day and replace the description; other
		// sources append their text to the description cleared above.
		if (item.from.Equals ("giftbox.from.dailylogin")) {
			Utils.SetLabel (itemDesc, DataStr.getString (item.from, item.day)); 
		} else {
			itemDesc.text += DataStr.getString (item.from); 
		}

		switch (item.type) {
		case "1":
			itemIcon.setTexturePath (TextureManager.Instance.GetItemPath (item.id.ToString ()), false); 
			itemName.text = DataStr.getString ("item.name." + item.id);					
			break;
		case "2":
			GDS_CardVO gds_card = GDSProxy.Instance.gds_GetCard (item.id);
			if (gds_card != null) {
				int gds_version =GDSProxy.Instance.GetOTAResVersion (gds_card.imgID.ToString (), "0");
				ota_icon.SetCardRes (gds_card.imgID.ToString (), Card.CardSizeT.SIZE_126_126, gds_version, AssetPoolId.CARD_126, false);
				itemName.text = DataStr.getString ("card.name." + item.id);
			}
			break;
		case "3":
				LoginRewardVO lrVo=new LoginRewardVO ();
				lrVo.type = int.Parse (item.type);
				lrVo.subtype = item.id;
				lrVo.fixData ();
				itemName.text = lrVo.fix_name;
				itemIcon.setTexturePath (lrVo.fix_icon, false);
			break;
		}
		this.onClaimClick = callback;
	}

	public void SetDisable ()
	{
		button.isEnabled = false;
		switch (itemData.source) {
		case "4":
			buttonText.text = DataStr.getString ("common.opened"); //"Opened";
			break;
		default:
			buttonText.text =DataStr.getString ("giftbox.collected");//"Collected";
			break;
		}
		// The text colour is scaled to 65% on each call, so calling twice leaves 0.4225 of the
		// original.
		Color color = buttonText.color;
		color.r *= 0.65f;
		color.g *= 0.65f;
		color.b *= 0.65f;
		buttonText.color = color;
	}

	public bool IsClaimed ()
	{
		return !button.collider.enabled;
	}
	
	public void OnClickClaim (GameObject obj)
	{
		// No claim sound or callback runs before SetContent has set both the data and the
		// callback.
		if (itemData != null && onClaimClick != null) {
			SoundHelper.PlaySFX ("UI/Treasury/Collect/One");
			onClaimClick (itemData);
		}
	}
	
	public string GetGiftName ()
	{
		return itemName.text;
	}
}
