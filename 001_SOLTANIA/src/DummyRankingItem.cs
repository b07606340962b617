/*
 * A ranking row that hides the rank index and shows the special item's icon by id instead.
 */
using UnityEngine;
using ValnoVia.Core;
using PrideRo;

public class DummyRankingItem : PlayerRankingItem {
	public UISprite sp_icon;
	
	public void SetIcon(int id){
		icon_index.gameObject.SetActive(false);
		sp_icon.spriteName = "common_might_dummyitem_" + id;
	}
}
