/*
 * Wraps the gacha server calls and relays each reply as a PureMVC notification: the gacha list,
 * box rewards, draws and events. GetGacha records a focus id, and its reply is stamped with that
 * id and the current resetPosition; a completed draw clears resetPosition. DoGachaRetry searches
 * the gacha list from the last GetGacha reply, so it does nothing until a list has arrived. Every
 * draw request, whether regular, box or retry, shares one reply handler, which notifies doGachaOk
 * and logs an app event.
 */
using System.Collections.Generic;
using PrideRo;

public class GachaProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "GachaProxy";

    public const bool GACHA_SERVICE_POST = true;

    private GachaListVO gachaList;
    private GachaEventsVO gachaEvents;
    public string focusGachaId;
    public bool resetPosition;
    public bool isSingleGacha;
    public QuestRewardNewVO[] extraRewards;
    public QuestRewardNewVO[] finalRewards;

    private GachaItemVO boxGachaItem;

    public GachaProxy() : base(NAME)
    {
    }

    public void GetGacha(string focusGachaId = "-1")
    {
        // The id is not sent to the server. It is kept here and attached to the reply in
        // complteHandler.
        this.focusGachaId = focusGachaId;
        var paramDict = new Dictionary<string, string>();
        paramDict.Add("action", "GachaService.getGacha");


        DServerConnection.instance.Post<GachaListVO>(
           "api/gacha/getgacha.php", paramDict,
           complteHandler);
    }

    public void GetBoxGachaReward(GachaItemVO gachaItem)
    {
        var paramDict = new Dictionary<string, string>();
        paramDict.Add("action", "GachaService.getBoxGachaReward");
        paramDict.Add("boxgachaId", gachaItem.gachaId);
        // Only one pending box item is kept, so the reply handler attaches whichever item was
        // requested last.
        boxGachaItem = gachaItem;
        DServerConnection.instance.Post<BoxGachaRewardVO>(
           "api/gacha/getgacha.php", paramDict,
           GetBoxGachRewardHandler);
    }

    private void complteHandler(GachaListVO vo)
    {
        gachaList = vo;
        // Stamps the proxy's values at reply time onto the reply, not the values from when the
        // request was sent.
        gachaList.focusGachaId = focusGachaId;
        gachaList.resetPosition = resetPosition;
        SendNotification("getGachaOk",vo);
    }

    private void GetBoxGachRewardHandler(BoxGachaRewardVO vo)
    {
        // finalDeck is built from box. Ids missing from the card table are skipped, and each
        // entry's collected count is copied onto a DeckItemVO made from the card table.
        vo.finalDeck = new List<DeckItemVO>();
        vo.gachaItem = boxGachaItem;
        if (vo.box != null)
        {
            foreach (var item in vo.box)
            {
                int collected = item.collected;
                GDS_CardVO cardvo = GDSProxy.Instance.gds_GetCard(item.id);
                if (cardvo != null)
                {
                    DeckItemVO deck = cardvo.ToDeckItemVO();
                    deck.collected = collected;
                    vo.finalDeck.Add(deck);
                }
            }
        }

        SendNotification("show_box_gacha", vo);
    }


	public void DoGacha(string gachaId)
	{
		Dictionary<string, string> paramDict = new Dictionary<string, string>();
		paramDict.Add("action", "GachaService.doGacha");
		paramDict.Add("gachaId", gachaId);
		paramDict.Add("UDID", ApplicationVO.UDID);
		paramDict.Add("mobileId", ApplicationVO.mobileId);
        DServerConnection.instance.Post<GachaResultVO>(
           "api/gacha/dogacha.php", paramDict,
           DoGachaComplteHandler);
	}

	public void DoBoxGacha(string gachaId)
	{
		Dictionary<string, string> paramDict = new Dictionary<string, string>();
		// Differs from DoGacha only in the action name. The reply goes to the same handler.
		paramDict.Add("action", "GachaService.doBoxGacha");
		paramDict.Add("gachaId", gachaId);
		paramDict.Add("UDID", ApplicationVO.UDID);
		paramDict.Add("mobileId", ApplicationVO.mobileId);
        DServerConnection.instance.Post<GachaResultVO>(
           "api/gacha/dogacha.php", paramDict,
           DoGachaComplteHandler);
	}



    /// <summary>
    /// Gacha id that DoGachaRetry looks for in the cached list.
    /// </summary>
    private static string RetryGachaID = "1";

    public void DoGachaRetry()
    {
        // Needs an earlier GetGacha reply. Without one, or without a gacha matching RetryGachaID,
        // nothing is sent.
        if (gachaList == null || gachaList.gacha == null) return;

        GachaItemVO retryGacha = null;
        foreach (GachaItemVO gachas in gachaList.gacha)
        {
            if (gachas.gachaId == RetryGachaID)
            {
                retryGacha = gachas;
                break;
            }
        }
        if (retryGacha == null) return;

        // Validate if user has enough to pay to do gacha, if not, pop up insufficient payment popups
        PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        // Costs are tried in order, and the first affordable one lets the draw proceed. Example:
        // costs of 1 ticket then 300 gems, held against 0 tickets and 100 gems, reach the last
        // entry; it is gems, so Payouts is called and nothing is sent. If the last cost is not
        // gems, the loop simply ends and the request is still sent. costCount must parse as an
        // int.
        for (int i = 0; i < retryGacha.cost.Length; i++)
        {
            GachaCostVO cost = retryGacha.cost[i];
            int costValue = int.Parse(cost.costCount);
            int resource = playerInfoProxy.GetResourceByName(cost.costType);

            if (costValue <= resource) break; // doGacha normally

            // Insufficient payment
            if (i == retryGacha.cost.Length - 1 && cost.costType.ToLower() == "gems")
            {
                PaymentProxy payProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
                payProxy.Payouts();
                return;
            }
        }

        var paramDict = new Dictionary<string, string>();
        paramDict.Add("action", "GachaService.doGacha");
        paramDict.Add("gachaId", RetryGachaID);

        paramDict.Add("UDID", ApplicationVO.UDID);
        paramDict.Add("mobileId", ApplicationVO.mobileId);
        DServerConnection.instance.Post<GachaResultVO>(
           "api/gacha/dogacha.php", paramDict,
           DoGachaComplteHandler);
    }


    private void DoGachaComplteHandler(GachaResultVO vo)
    {
        // Cleared before notifying, so the next gacha list reply is stamped false unless a caller
        // sets it again.
        resetPosition = false;
        SendNotification("doGachaOk", vo);
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams["uid"] = PlayerInfoProxy.Instance().data.uid;
        eventParams["gachaId"] = vo.curGachaId;
        // Logs one gacha_plays event carrying the player's uid and the gacha id from the reply.
        FacebookSNS.Instance().CallAppEventLogEvent("gacha_plays", 1.0f, eventParams);
    }



    public void GetGachaEvent()
    {
        var paramDict = new Dictionary<string, string>();
        paramDict.Add("action", "GachaService.getGachaEvent");
        DServerConnection.instance.Post<GachaEventsVO>(
           "api/gacha/getgachaevent.php", paramDict,
           complteGachaEventHandler);
    }

    private void complteGachaEventHandler(GachaEventsVO vo)
    {
        // Listeners are notified before gachaEvents is stored.
        SendNotification("getCachaEvent", vo);
        gachaEvents = vo;
    }


}
