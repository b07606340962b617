/*
 * Tracks which gallery cards are new, read or clicked on the client and syncs that state with the
 * gallery service. ReadCard and ClickCard only record state. RefreshReadCards sends the read ids
 * to the server and the click counts as one biEvent notification, then updates the gallery
 * side-bar tip. The gallery reply is merged with local read state and the card table before
 * ShowGallary is sent, and its new ids feed HasNewCards.
 */
using System.Collections.Generic;
using PrideRo;

public class GallaryProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "GallaryProxy";

    public const bool CARD_SERVICE_POST = true;

    /// <summary>
    /// Ids marked read locally and not yet uploaded. RefreshReadCards empties it.
    /// </summary>
    private HashSet<int> readCards = new HashSet<int>();
    /// <summary>
    /// Ids flagged new by gallery replies. Only ReadCard removes entries.
    /// </summary>
    private HashSet<int> newCards = new HashSet<int>();
    /// <summary>
    /// Click count per event. Key equality is whatever ClickCardBIEvent defines.
    /// </summary>
    private Dictionary<ClickCardBIEvent, int> clickCards = new Dictionary<ClickCardBIEvent, int>();
    /// <summary>
    /// Starts true, so the tip shows new until ReadCard or SetHasNewCards sets it otherwise.
    /// </summary>
    private bool bHasNewCards = true;

    public GallaryProxy() : base(NAME)
    {
    }

    public void GetGallaryCards()
    {
        var paramDict = new Dictionary<string, string>();
        paramDict.Add("action", "GalleryService.gallery");

        DServerConnection.instance.Post<GalleryVO>(
            "api/gallery/gallery.php", paramDict,
            complteHandler);
    }

    public void ReadCard(int cardId)
    {
        readCards.Add(cardId);
        newCards.Remove(cardId);
        // The flag follows the remaining new ids; for example, reading the last new card sets it
        // false.
        SetHasNewCards(newCards.Count > 0);
    }

    public void ClickCard(ClickCardBIEvent biEvent)
    {
        if (clickCards.ContainsKey(biEvent))
            clickCards[biEvent]++;
        else
            clickCards[biEvent] = 1;
    }

    public void RefreshChromeNew()
    {
        if (HasNewCards())
        {
            SendNotification("set_side_bar_tip", new SideButtonTipVO("gallery", SideButtonTipVO.Type.New));
        }
        else
        {
            SendNotification("hideSideToolBarTip", "gallery");
        }
    }

    public void RefreshReadCards()
    {
        if (readCards.Count > 0)
        {
            HDebug.Log("------read cards read cards read cards read cards read cards read cards------");
            var paramDict = new Dictionary<string, string>();
            paramDict.Add("action", "GalleryService.changeState");
            paramDict.Add("ignoreRetry", "true");
            paramDict.Add("cardIds", Utils.IntArrayToStr(new List<int>(readCards)));
            DServerConnection.instance.Post<BaseVO>(
                "api/gallery/changeState.php", paramDict);
            // Cleared right after posting, without waiting for a reply.
            readCards.Clear();
        }

        if (clickCards.Count > 0)
        {
            BIEventVO biEventVo = new BIEventVO();
            foreach (var item in clickCards)
            {
                // Each event object is given its total count before it is added.
                item.Key.count = item.Value;
                biEventVo.AddData(item.Key);
            }
            SendNotification("biEvent", biEventVo);
            clickCards.Clear();
        }
        RefreshChromeNew();
    }

    public void SetHasNewCards(bool hasNewCards)
    {
        bHasNewCards = hasNewCards;
    }

    public bool HasNewCards()
    {
        return bHasNewCards || newCards.Count > 0;
    }

    private void complteHandler(GalleryVO vo)
    {
        GalleryCardsVO galleryCards = new GalleryCardsVO();
        galleryCards.allCards = new List<DeckItemVO>(vo.gallery);
        Dictionary<int, DeckItemVO> sortByBaseId = new Dictionary<int, DeckItemVO>();

        foreach (DeckItemVO card in galleryCards.allCards)
        {
            // Cards read locally keep isNew at 0 even when the reply still marks them new.
            if (readCards.Contains(card.baseId))
            {
                card.isNew = 0;
            }

            if (card.collected == 0)//check uncollected cards' info from datasheet
            {
                // Uncollected cards take their data from the card table, keyed by card id,
                // carrying over the reply's isNew, hasFoil and foilId. Ids missing from the table
                // are dropped.
                DeckItemVO sheetCard = GDSProxy.Instance.gds_GetDeckItemVO(card.id);
                if (sheetCard != null)
                {
                    sheetCard.isNew = card.isNew;
                    sheetCard.hasFoil = card.hasFoil;
                    sheetCard.foilId = card.foilId;
                    sortByBaseId[card.id] = sheetCard;
                }
            }
            else
            {
                // Collected cards are keyed by baseId, so a later card with the same key replaces
                // an earlier one.
                sortByBaseId[card.baseId] = card;
            }
        }

        galleryCards.allCards.Clear();

        // The rebuilt list follows dictionary enumeration order. New ids accumulate in newCards
        // across replies.
        foreach (var item in sortByBaseId)
        {
            galleryCards.allCards.Add(item.Value);
            if (item.Value.isNew == 1) newCards.Add(item.Key);
        }

        SendNotification("ShowGallary", galleryCards);
    }

    public void GetFoilCard(int baseId)
    {
        var paramDict = new Dictionary<string, string>();
        paramDict.Add("action", "GalleryService.getFoiledCard");
        paramDict.Add("baseId", baseId.ToString());
        DServerConnection.instance.Post<GalleryFoilCardVO>(
            "api/gallery/getFoiledCard.php", paramDict, GetFoilCardCompleteHandler);

    }

    private void GetFoilCardCompleteHandler(GalleryFoilCardVO vo)
    {
        SendNotification("module_card_browser_foil", vo.foiledCard);
    }

}
