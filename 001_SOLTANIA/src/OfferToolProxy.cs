/*
 * Requests one special offer's details from the server by id. The parsed OfferToolVO is forwarded
 * unchanged to listeners of the "module_offertool" notification.
 */
using System.Collections.Generic;
using ValnoVia.KPay;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class OfferToolProxy : Proxy
{
    public new const string NAME = "offertool_proxy";

    public OfferToolProxy() : base(NAME) { }

    public void GetOfferToolInfo(int offerId)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "UserService.getOfferInfo");
        postData.Add("ignoreRetry", "true");
        // Every form value is a string, so the offer id is converted with ToString before it is
        // posted.
        postData.Add("offerId", offerId.ToString()); 

        DServerConnection.instance.Post<OfferToolVO>("api/user/getofferinfo.php", postData, GetOfferToolCompleteHandler);
    }

    private void GetOfferToolCompleteHandler(OfferToolVO vo)
    {
        SendNotification("module_offertool", vo);
    }
}
