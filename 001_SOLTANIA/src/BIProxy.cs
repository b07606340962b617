/*
 * Sends player-action analytics to the server. SendBIEvent serializes the event's datas to JSON
 * under "data" and posts it with ignoreRetry set and no completion callback.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using JsonFx.Json;

public class BIProxy : Proxy
{
    public new const string NAME = "BIProxy";

    public BIProxy() : base(NAME)
    {

    }

    public void SendBIEvent(BIEventVO vo)
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "BIService.playerAction");
        _variables.Add("ignoreRetry", "true");
        _variables.Add("data", JsonWriter.Serialize(vo.datas));
        DServerConnection.instance.Post<BaseVO>("gateway.php", _variables, null);
    }
}
