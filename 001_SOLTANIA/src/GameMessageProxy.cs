/*
 * Fetches system messages and replies with a cached copy while the last successful fetch is within
 * TimeConstants.SECOND_PER_15MIN seconds. Nothing happens until unLock is called.
 */
using UnityEngine;
using PrideRo;

public class GameMessageProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "GameMessageProxy";

    private SystemMessageListVO lastVO;
	private int lastId = -1;

    private SystemMessageListVO mCachedMsg;
  

    private long mCacheTimestamp;


    public GameMessageProxy() : base(NAME)
    {
    }

	private bool locked = true;
	
	public void unLock()
	{
		locked = false;
	}
	
	public void getSystemMessage()
	{
		if ( locked )
		{
			return;
		}
	
		var paramDict = new System.Collections.Generic.Dictionary<string,string>();
		
		paramDict.Add("action", "MessageService.getMsg");
        paramDict.Add("ignoreRetry", "true");

        long currentTime = Utils.getUnixTime_UTC_NOW();
        // mCacheTimestamp starts at 0, so the first call always posts. It is set only when a reply
        // arrives, so calls made before then post again.
        if (currentTime - mCacheTimestamp > TimeConstants.SECOND_PER_15MIN)
        {
            DServerConnection.instance.Post<SystemMessageListVO>(
                "gateway.php", paramDict, getSystemMessage_Complete);
        }
        else
        {
            Debug.Log("read system message from cache....\n");
            SendNotification("msg_sysmsg_reply", mCachedMsg);
        }
	}
	
	private void getSystemMessage_Complete(SystemMessageListVO vo)
	{
        mCachedMsg = vo;
        mCacheTimestamp = Utils.getUnixTime_UTC_NOW();
        SendNotification("msg_sysmsg_reply", vo);
	}
	
	/// <summary>
	/// Null until the first reply arrives.
	/// </summary>
	public SystemMessageListVO lastCachedMessageVO
	{
		get
		{
			return mCachedMsg;
		}
	}	
}
