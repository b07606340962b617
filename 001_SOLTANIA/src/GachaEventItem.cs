/*
 * Row in the recent-gacha list that shows which card was summoned and how long ago, and opens the
 * card browser for that card when clicked.
 */
using System;
using UnityEngine;
using PrideRo;

public class GachaEventItem : MonoBehaviour
{
	public UILabel labelItem;
	public UILabel lableTime;
	
	private string cardId;
	
	// Use this for initialization
	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnItemClicked;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void SetContent(GachaEventVO e)
	{
		// Both entries are passed as arguments to the localized summon template. The second entry
		// is the card's localized name.
		string[] cardName = new string[2];
		cardName[0] = " ";
		cardName[1] = DataStr.getString("card.name." + e.cardId.ToString());
		// Storing the id enables the click handler, which acts only when an id has been set.
		cardId = e.cardId.ToString();
		
		PrideRo.Utils.SetLabel(lableTime, GetDateSpan(e.time));
		string text = DataStr.getString("common.recentgacha.summon" , cardName);
        PrideRo.Utils.SetLabel(labelItem, text);
    }
	
	void OnItemClicked(GameObject go)
	{
		
		if (cardId != null && cardId.Length > 0)
		{
			var cardInfo = GDSProxy.Instance.gds_GetDeckItemVO(Convert.ToInt32(cardId));
            ApplicationFacade.Instance.SendNotification("showCardBrowser", cardInfo);
		}


	}
	
	string GetCardNameByID(string id)
	{
		string strKey = string.Empty;
      
		strKey = "card.name." + id;
		
		return DataStr.getString(strKey);
	}
		
	/// <summary>
	/// Summons a day or more old show whole days through the "last login ago" text. For example,
	/// 2.7 days gives 2. More recent summons show the local short time of the creation instant
	/// instead.
	/// </summary>
	public string GetDateSpan(int create)
	{
		DateTime now = DateTime.UtcNow;
		DateTime cTime = PrideRo.Utils.fromUnixTime_UTC(create);

		TimeSpan ts = now - cTime;

		int day = 0;
		string txt = string.Empty;

		if (ts.TotalDays >= 1)
		{
			day = Mathf.FloorToInt((float)ts.TotalDays);
			txt = DataStr.getString("guild.members.lastLogin_ago", day);
		}
		else
		{
			string str = PrideRo.Utils.FromUnixTime(create).ToLocalTime().ToShortTimeString();
			txt = str;
		}

		return txt;
	}
}
