/*
 * Posts card requests to the shared gateway endpoint, one for card details and one that toggles a
 * card's lock. Each typed response is forwarded as a facade notification.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class CardProxy : Proxy
{
    public new const string NAME = "CardProxy";
	
	public CardProxy() : base(NAME)
	{
    }
	
	public static bool isCardBrowerRepeating = false;

	public void GetCardDetail(int cardId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("action", "CardService.getCardDetail");
		dic.Add ("id", cardId.ToString ());
		DServerConnection.instance.Post<CardDetailVO>("gateway.php", dic, ComplteHandler);
	}	
	
	private void ComplteHandler(CardDetailVO vo)
	{
		Facade.SendNotification("getCardDetailOk", vo);
	}

	public void ToogleCardLock(int cardId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("action", "CardService.toogleCardLockState");
		// The lock toggle names the card "gid" while the detail request names it "id".
		dic.Add ("gid", cardId.ToString ());
		DServerConnection.instance.Post<CardLocklVO>("gateway.php", dic, LockComplteHandler);
	}
	
	private void LockComplteHandler(CardLocklVO vo)
	{
		Facade.SendNotification("toogleCardLockOk", vo);
	}	
}
