/*
 * Shows the monthly VIP gift as a card instance under GiftItemRoot and sends a claim request to
 * VIPProxy on click. Each SetContent call adds one instance, shows the first pack's first item as
 * a card, and shows the claimed mark from that pack's flag. ClearContent destroys every instance
 * added so far.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPMonthlyGift : MonoBehaviour
{
	public UILabel EndTime;
	public UIEventListener ClaimTrigger;
	public Transform GiftItemRoot;
	public GameObject ItemPrefab;
	public UISprite MarkIcon;

	// 记录每个Gift，方便Release 
	private List<GameObject> GiftItems;
	
	// Use this for initialization
	void Start () 
	{
		ClaimTrigger.onClick = OnClaimClicked;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetContent(VIPGiftPacksData monthlyGift)
	{
		// Add gift
		GameObject item = Instantiate(ItemPrefab) as GameObject;
		item.transform.parent = GiftItemRoot;
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;

		if(GiftItems == null)
		{
			GiftItems = new List<GameObject>();
		}
		GiftItems.Add(item);

		// 携带的卡牌
		Card card = item.GetComponent<Card>();
		VIPGiftPackData firstPack = monthlyGift.Packs[0];
		card.SetContent(firstPack.Items[0].card, null, false, false);
		// 卡牌框大小
		Vector3 scale = item.transform.localScale;
		// After the reset to one, only x and y shrink to 0.9; z stays 1.
		scale.x = 0.9f;
		scale.y = 0.9f;
		item.transform.localScale = scale;

		MarkIcon.gameObject.SetActive(firstPack.bClaimed);
	}

	private void OnClaimClicked(GameObject obj)
	{
		VIPProxy vip = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		vip.CLaimVIPMonthlyGift();
	}

	public void ClearContent()
	{
		// Must follow at least one SetContent, since GiftItems is created there.
		for(int i =0; i < GiftItems.Count; i++)
		{
			DestroyObject( GiftItems[i] );
			GiftItems[i] = null;
		}
		GiftItems.Clear();
	}
}
