/*
 * A card shown as one downloaded picture in its border (cards whose resType is
 * ItemResType.STORY_MODE); CardMultiLayer shows the layered ones.
 */
using UnityEngine;

public class CardSimple : MonoBehaviour
{
	public OTA_UITexture cardImage;
	public EXT_UITiledSprite border;

	public void SetContent(DeckItemVO data)
	{
		string imgID = data.imgID.ToString();
		int version = GDSProxy.Instance.GetOTAResVersion(imgID, "0");
		cardImage.SetCardRes(imgID, Card.CardSizeT.SIZE_360_540, version, AssetPoolId.DEFAULT, false, data.IsFoil);
		if (border != null)
		{
			border.spriteName = BorderSpriteName.getSpriteByBorderType2(data.borderType);
		}
	}
}
