/*
 * Claims a quest reward in two server round trips. GetQuestToken queues the quest id and asks for
 * a token. onQuestTokenResult stores the token, takes the oldest queued id and calls
 * RequestQuestReward, which sends that id with a hash built from uid, quest id, token and a
 * constant. Only a reply with success and status 1 makes KGoogleService claim the reward.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using ValnoVia.Social;
using ValnoVia.Util;
public class GoogleQuestProxy : Proxy
{

	public new const string NAME ="GoogleQuestProxy";
    private const string GQUESTCRYPTO = "GQUEST_SECRET_PLACEHOLDER";
    /// <summary>
    /// First in, first out: after calls for "A" and then "B", the first successful token reply
    /// handles "A" and the next one handles "B".
    /// </summary>
    private Queue<string> questStack = new Queue<string>();
    public GoogleQuestProxy() : base( "GoogleQuestProxy" )
	{
	}
    /// <summary>
    /// Static, so the last token received is shared by every instance and is what getClientCrypt
    /// hashes.
    /// </summary>
    private static string token = string.Empty;
    public void GetQuestToken(string questId)
    {
        if (questStack != null)
        {
            questStack.Enqueue(questId);
        }

        HDebug.Log("questStack.Enqueue: " + questId);

        Dictionary<string, string> parmas = new Dictionary<string, string>();
        parmas.Add("action", "ThirdPartService.getQuestToken");
        DServerConnection.instance.Post<GoogleQuestTokenVO>("api/third/getquesttoken.php", parmas, new CompleteCallBack<GoogleQuestTokenVO>(onQuestTokenResult), null);
    }

    public void onQuestTokenResult(GoogleQuestTokenVO vo)
    {

        // On a failed reply nothing is dequeued, so the pending id is taken by the next successful
        // token reply.
        if (vo.success)
        {
            string uid = vo.playerInfo.uid;
            token = vo.token;

            if (questStack != null && questStack.Count > 0)
            {
                string questId = questStack.Dequeue();

                HDebug.Log("questStack.Dequeue: " + questId);

                // A null or empty id is dropped here after being dequeued, with no reward request.
                if (questId != null && questId.Length > 0)
                {
                    RequestQuestReward(vo.playerInfo.uid, questId);
                }
            }
        }
    }
    public string getClientCrypt(string uid, string questid)
    {
        HDebug.Log("uid: " + uid + ", quest id:" + questid);
        // The four parts are joined in this order before hashing; swapping uid and questid changes
        // the value sent as clientEncrypt.
        return KUtil.getMD5Hash(uid + questid + token + GQUESTCRYPTO);
    }
    public void RequestQuestReward(string uid, string questId)
    {
        string clientEncrypt = getClientCrypt(uid, questId);
        Dictionary<string, string> parmas = new Dictionary<string, string>();
        parmas.Add("action", "ThirdPartService.completeQuest");
        parmas.Add("questId", questId);
        parmas.Add("clientEncrypt", clientEncrypt);
        HDebug.Log("clientEncrypt: " + clientEncrypt);
        DServerConnection.instance.Post<GoogleQuestRewardResultVO>("api/third/completequest.php", parmas, new CompleteCallBack<GoogleQuestRewardResultVO>(onQuestRewardResult), null);

    }
    public void onQuestRewardResult(GoogleQuestRewardResultVO vo)
    {
        if (vo.success && vo.status == 1)
        {
            HDebug.Log("onQuestRewardResult: " + vo.questId);
            KGoogleService.getInstance().ClaimQuestReward(vo.questId);
        }
    }    
}
