/*
 * Shows one level-up reward entry. The count goes into two labels as "x" followed by the given
 * string. The icon is loaded by texture path, or through OTA_Helper into OTAIcon when
 * ResourcePathConfig.IsOTAItem reports the item id.
 */
using UnityEngine;

public class LevelUpRewardItem : MonoBehaviour
{
	public class LevelUpRewardItemDataStruct
	{
		public int itemId;
		public string count;
		public string texname;
	}

	public EXT_UITexture icon;
	public UILabel count;
	public UILabel count2;
	public OTA_UITexture OTAIcon;
	private Color maskColor = new Color(0, 0, 0, 0.415f);

	void Start()
	{
	}

	void Update()
	{

	}

	void Awake()
	{
	}

	public void SetContent(LevelUpRewardItemDataStruct db)
	{
		PrideRo.Utils.SetLabel(count, "x" + db.count);
		PrideRo.Utils.SetLabel(count2, "x" + db.count);
		if (!ResourcePathConfig.IsOTAItem(db.itemId))
		{
			icon.setTexturePath(db.texname, false);
		}
		else
		{
			UISprite tempsprite = null;
			OTA_Helper.SetItemTexture(db.itemId, ref OTAIcon, ref tempsprite);
		}
	}
}
