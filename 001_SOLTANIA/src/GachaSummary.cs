/*
 * Presents the cards won from a gacha pull in a horizontal focus list and shows the stats of
 * whichever card is focused. SetViewContent fills the list, OnFocusCard updates the labels and
 * remembers the focused card, and the detail button opens the card browser for that remembered
 * card. Clicking a card in the list opens the browser for that card directly, using the data
 * stored on its listener.
 */
using UnityEngine;

public class GachaSummary : MonoBehaviour
{
	public Card cardPrefab;
	public HScrollListFocus cardList;
	public UILabel cardName;
	public UILabel cardHP;
	public UILabel cardATK;
	public UILabel cardCost;
	public UILabel cardRarity;
	public UILabel topMsg;
	public GameObject button; //uses this point to handle button collider
	private DeckItemVO focusData;
	
	public void Awake ()
	{
		UIEventListener.Get (button).onClick = ShowCardDetail;
		cardList.focusCallback = OnFocusCard;
	}

	void OnEnable ()
	{
	}

	void OnDisable ()
	{
	}
	
	public void OnHomeClick ()
	{
		ApplicationFacade.Instance.SendNotification ("menu_option_go_home");
	}
	
	public void SetViewContent (GachaResultVO vo)
	{
		cardList.RemoveAll ();
		cardList.ResetFocus ();
		for (int i=0; i<vo.drop.cardList.Length; i++) {
			Card card=Instantiate (cardPrefab) as Card;
			card.SetContent (vo.drop.cardList[i], null, false);
			cardList.AddItem (card.gameObject);
			UIEventListener.Get (card.gameObject).onClick = OnDoubleClickCard;
			// Each card's listener carries its own DeckItemVO, so the click handler needs no
			// lookup.
			UIEventListener.Get (card.gameObject).parameter = vo.drop.cardList [i];
			HDebug.Log ("gacha id: " + vo.drop.cardList [i].id);
		}
		cardList.repositionNow = true;
		topMsg.text = DataStr.getString ("gacha.resultTitle", vo.drop.cardList.Length.ToString ());
	}
	
	private void OnFocusCard (GameObject obj)
	{
		DeckItemVO item=obj.GetComponent<Card> ().mData;
		cardName.text = DataStr.getString ("card.name." + item.id);
		cardHP.text = item.HP.ToString ();
		cardATK.text = item.ATK.ToString ();
		cardCost.text = item.cost.ToString ();
		cardRarity.text = StringCommon.GetRarityName (item.star);
		// Kept for ShowCardDetail; it holds null until a card first gains focus.
		focusData = item;
	}
	
	private void ShowCardDetail (GameObject obj)
	{
		ApplicationFacade.Instance.SendNotification ("showCardBrowser", focusData);
	}
	
	private void OnDoubleClickCard (GameObject obj)
	{
		DeckItemVO item = UIEventListener.Get (obj).parameter as DeckItemVO;
		ApplicationFacade.Instance.SendNotification ("showCardBrowser", item);
	}
}
