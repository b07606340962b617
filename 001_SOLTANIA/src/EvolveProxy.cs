/*
 * Sends sell, evolve and foil requests for cards to the server and turns each reply into a facade
 * notification for views to handle. Each public method builds a form dictionary holding an action
 * name and its arguments, then posts it through DServerConnection.instance. It registers a private
 * handler that forwards the typed reply unchanged. Evolve and foil both expect an EvolveResultVO
 * but report under different notification names.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class EvolveProxy : Proxy
{

    public const string NAME = "EvolveProxy";

    public EvolveProxy():base(NAME)
    {
     }

    public void SellCard(List<int> trash)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("action", "CardService.sellCards");
        data.Add("cards", PrideRo.Utils.IntArrayToStr(trash));

		DServerConnection.instance.Post<BaseVO>("api/card/sellcards.php", data, new CompleteCallBack<BaseVO>(HanceCardComplteHandler));
    }

    void HanceCardComplteHandler(BaseVO vo)
    {
        Facade.SendNotification("evolve_sell_reply", vo);
    }

    public void EvolveCards(int gid_f1, int gid_m2)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "CardService.evolve");
        // Both ids are sent as decimal text, and nothing here checks that they differ.
        data.Add("father", gid_f1 + "");
        data.Add("mother", gid_m2 + "");

        DServerConnection.instance.Post<EvolveResultVO>("api/card/evolve.php", data, new CompleteCallBack<EvolveResultVO>(HanceEvolveComplteHandler));
    }

    public void FoilCards(int gid_f1, int count)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "FoilService.foil");
        data.Add("target", gid_f1 + "");
        // count is passed through as it is, so zero or negative values reach the server.
        data.Add("count", count + "");

        DServerConnection.instance.Post<EvolveResultVO>("api/foil/foil.php", data, new CompleteCallBack<EvolveResultVO>(FoilComplteHandler));
    }

    void FoilComplteHandler(EvolveResultVO vo)
    {
        Facade.SendNotification("foil_card_reply", vo);
    }


    void HanceEvolveComplteHandler(EvolveResultVO vo)
    {
		Facade.SendNotification("evolv_action_reply", vo);
    }

}
