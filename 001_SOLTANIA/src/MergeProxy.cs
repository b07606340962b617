/*
 * Holds the card list and deck membership used for card enhancement, and posts enhancement
 * requests. GetEnhanceCards loads both into static fields shared by all instances and marks the
 * deck cards. The hero and trash lists are filtered copies of that list. AddCard and DelCard edit
 * the list locally without a request.
 */
using System.Collections.Generic;
using UnityEngine;

public class MergeProxy : PureMVC.Patterns.Proxy {

    public new const string NAME = "MergeProxy";
    
    public const bool CARD_SERVICE_POST = true;

    /// <summary>
    /// gids of the cards in the deck, null until the first getCardsEnhance reply. IsCardInDeck and
    /// GetTrashCards loop over it.
    /// </summary>
    public static int[] cardsInDeck;

	public MergeProxy () : base(NAME)
	{
	}
	
	#region call Server
	public static List<DeckItemVO> allCards = new List<DeckItemVO>();	

	public void EnhanceCard(int heroId ,List<int> trash)
	{
		Dictionary<string, string> vars = new Dictionary<string, string>();
		vars.Add("action","CardService.enhanceCard");
		vars.Add("enhanced",heroId.ToString());
		vars.Add("enhancer",PrideRo.Utils.IntArrayToStr(trash));
		DServerConnection.instance.Post<EnhanceResultVO>("api/card/enhancecard.php",vars,HanceCardComplteHandler,null);
	}
	
	private void HanceCardComplteHandler(EnhanceResultVO vo)
	{
		Facade.SendNotification("enhanceCardReply" , vo);
	}

	public void GetEnhanceCards()
	{
            Dictionary<string, string> vars = new Dictionary<string, string>();
            vars.Add("action", "CardService.getCardsEnhance");
            DServerConnection.instance.Post<GetEnhanceCardsVO>("api/card/getcardenhance.php", vars, complteHandler, null);
	}


    private void complteHandler(GetEnhanceCardsVO vo)
    {

        // Replaces the cached list, then flags each card whose gid is in the deck with parted = 1.
        allCards = new List<DeckItemVO>(vo.cards);

        cardsInDeck = vo.deck;

        foreach (DeckItemVO v in allCards)
        {
            if (v != null && IsCardInDeck(v.gid))
            {
                v.parted = 1;
            }
        }

        Facade.SendNotification("getEnhanceCardReply", vo);
    }

	//return all heroCards ..
	//if bAll == true return lv1 ~lv3 cards..
	//else, return only cards below 3 star...
	public List<DeckItemVO> GetHeroCards(bool bAll = true)
	{
		// Works on a copy. Removing at index i shifts the later cards down, so i is only advanced
		// when nothing was removed. Example: stars [1, 3, 2] with bAll false gives [1, 2].
		List<DeckItemVO> ret = new List<DeckItemVO>(allCards);
		if(!bAll)
		{
			int i=0;
			while (i<ret.Count)
			{
				DeckItemVO item = ret[i];
				if(item.star > 2)
				{
					ret.Remove(item);
					continue;
				}
				++i;
			}
		}
		return ret;
	}

	public List<DeckItemVO> GetTrashCards(bool bAll = true)
	{
        List<DeckItemVO> ret = GetHeroCards(bAll);

        // Deck cards are dropped from the candidate list, one matching entry per deck gid.
        foreach (int cardId in cardsInDeck )
        {
            removeCardById(ret, cardId);
        }

         HDebug.Log("trash num = " + ret.Count + "\n");
		return ret;
	}

	//we compare the gid
    public bool IsCardInDeck(int gid)
    {
        foreach (int gids in cardsInDeck)
        {
            if (gids == gid)
                return true;
        }
        return false;
    }

    public bool IsCardInParty(int gid)
    {
        return IsCardInDeck(gid);
    }
    
	#endregion



	#region Mutator
	public void AddCard(DeckItemVO vo)
	{
		allCards.Add(vo);
	}

	public void DelCard( int cardId  )
	{	//cardId is the onlyid for the card
		removeCardById(allCards ,cardId);
	}
	
	#endregion
	
	#region private tool function


	void removeCardById(List<DeckItemVO> myList , int id )
	{	//cardId is the onlyid for the card
		// Returns right after the first removal, which leaves the foreach before the changed list
		// is enumerated again. Only the first card with the gid is removed.
		foreach(DeckItemVO d in myList){
			if(d!=null && d.gid == id){
				myList.Remove(d);
				return ;
			}
		}
	}
	#endregion

}
