/*
 * Shows a chest's name and icon, then fills a scroll list with one ChestRewardsItem row per goods
 * entry. The OK button calls onOKClick and then hides the dialog.
 */
using UnityEngine;
using System;

public class ChestRewardsDialog : MonoBehaviour
{
	public delegate void OKClickDelegate();

	public ChestRewardsItem ChestRewardsItemPrefab;

	public Transform scrollParent;

	public UILabel NameLabel;

	public OTA_UITexture OTAIconTex;
	public EXT_UITexture IconTex;

	public GameObject OKBtn;

	public OKClickDelegate onOKClick = null;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		UIEventListener.Get(OKBtn).onClick = OnOKClicked;
	}

	public void SetContent(int chestId, CommonGoodsVO[] itemVOs)
	{
		string chestName = String.Empty, infoPic = String.Empty, iconPic = String.Empty;
		// Chest name and icon come from the item path config for chestId.
		ResourcePathConfig.ItemPathConfig((int)TPShopItemType.ITEM, chestId, ref chestName, ref infoPic, ref iconPic);
		// IsOTAItem picks the texture widget, so only one of the two icons is set.
		if (ResourcePathConfig.IsOTAItem(chestId)) {
			OTAIconTex.SetMiscRes(iconPic, false, AssetPoolId.DEFAULT);
		} else {
			IconTex.setTexturePath(iconPic, false);
		}
		NameLabel.text = chestName;

		SetScrollContents(itemVOs);
	}

	void SetScrollContents(CommonGoodsVO[] itemVOs)
	{
		// There is no increment, because DestroyImmediate removes child 0 at once and childCount
		// drops; plain Destroy would keep the child and loop forever.
		for (int ii = 0; ii < scrollParent.childCount;) {
			UnityEngine.Object.DestroyImmediate(scrollParent.GetChild(ii).gameObject);
		}

		// Only rows that are actually built are counted, so a null prefab builds nothing.
		int itemViewCount = 0;
		for (int i = 0; i < itemVOs.Length; ++i) {
			CommonGoodsVO item = itemVOs[i];	
			if (ChestRewardsItemPrefab != null) {
				ChestRewardsItem itemView = UnityEngine.Object.Instantiate(ChestRewardsItemPrefab) as ChestRewardsItem;
				itemView.transform.parent = scrollParent;
				// Rows stack 80 units apart below the prefab's own position; the third row (count
				// 2) sits 160 units lower.
				itemView.transform.localPosition = ChestRewardsItemPrefab.transform.localPosition + new Vector3(0, -itemViewCount * 80, 0);
				itemView.transform.localScale = new Vector3(1, 1, 1);
				itemView.gameObject.SetActive(true);

				itemView.SetContent(item);

				itemViewCount++;
			}
		}

		// Resets the scroll content to its start after rebuilding.
		scrollParent.localPosition = Vector3.zero;
	}

	public void OnOKClicked(GameObject go)
	{
		if (onOKClick != null) {
			onOKClick();
		}
		
		gameObject.SetActive(false);
	}
}
