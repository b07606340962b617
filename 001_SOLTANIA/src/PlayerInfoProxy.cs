/*
 * Holds the logged-in player's PlayerInfo and answers questions about it: unlock levels,
 * experience progress, whether AP, BP or card storage is full, and resource counts by name. It
 * also posts profile changes and other-player lookups, replying through notifications. The
 * constructor stores itself in a static field, and the static helpers assume that instance exists
 * and has data. Setting data can queue a level-up animation that LevelUpEventProcess plays once,
 * and a 180-second timer can mute the card-full warning.
 */
using System;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;

public class PlayerInfoProxy : Proxy
{
    public new const string NAME = "PlayerInfoProxy";

    private PlayerInfo mData;

    private PlayerInfo levelUpEventData;

    /// <summary>
    /// This holds the realtimeSinceStartup value at which the card-full warning was muted; 0 means
    /// no mute is active.
    /// </summary>
    private float LastCardFullWarningIgnoreTime;

    private static PlayerInfoProxy _instance;

    /// <summary>
    /// Each construction overwrites _instance, so Instance returns the most recently created proxy,
    /// or null before any exists.
    /// </summary>
    public PlayerInfoProxy() : base(NAME) { _instance = this; }

    public static PlayerInfoProxy Instance()
    {
        return _instance;
    }

    public PlayerInfo data
    {
        get
        {
            return mData;
        }
        set
        {
            // don't allow reset point
            if (mData != null && value != null &&value.levelup != null)
            {
                levelUpEventData = value;
            }
            // value must not be null, because its uid and fixData are read unconditionally.
            ApplicationVO.playerId = value.uid;
            mData = value;
            mData.fixData.updateTime = Time.realtimeSinceStartup;
        }
    }

    #region AP&BP query logic
    public static int GetResetPointFunctionUnlockLevel()
    {
        return GetUnlockLevel(2);
    }

    public static bool IsResetPointFunctionUnlock()
    {
        return IsLevelUnlocked(2);
    }

    /// <summary>
    /// Default 1000
    /// </summary>
    public static int GetUnlockLevel(int LockId)
    {
        PlayerInfo info = _instance.data;
        if (info != null && info.unlockData != null)
        {
            foreach (UnlockDataVO lockData in info.unlockData)
            {
                // The first entry with a matching id wins, and the count of its first condition is
                // the level. For example, unlockID 2 with conditions[0].count 15 gives 15. That
                // entry needs at least one condition, since index 0 is read.
                if (lockData != null && lockData.unlockID == LockId && lockData.conditions[0] != null)
                {
                    return lockData.conditions[0].count;
                }
            }
        }
        return 1000;
    }

    public static bool IsLevelUnlocked(int LockId)
    {
        PlayerInfo info = _instance.data;
        // info must not be null here. A player at level 20 against an unlock level of 15 is
        // unlocked; with no matching entry, the 1000 default applies.
        return info.level >= GetUnlockLevel(LockId);
    }
    #endregion

    #region add points

    /// <summary>
    /// Get the exp status, contains the 0-1 value and string fraction
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public float GetExpBarScale(PlayerInfo info = null)
    {
            PlayerInfo d = (info == null) ? mData : info;
            // This measures progress within the current level. With lastExp 100, nextExp 200 and
            // exp 150, the scale is 50 / 100 = 0.5. A zero span returns 1 instead of dividing, and
            // results above 1 are capped at 1.
            return Mathf.Min((d.nextExp - d.lastExp) == 0 ? 1.0f : (d.exp - d.lastExp) * 1.0f / (d.nextExp - d.lastExp), 1.0f);
    }
    
    public string GetExpStringDesc(PlayerInfo info = null)
    {
        PlayerInfo d = (info == null) ? mData : info;
        // The result uses the same span as the bar, so the example above gives "50/100".
        return (d.exp - d.lastExp).ToString() + "/" + (d.nextExp - d.lastExp).ToString();
    }

    /// <summary>
    /// Get the ap current ap count if has enough to use
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool PreUseAP(int num)
    {
        // This only checks the count; AP is not deducted here.
        if (mData.curAP >= num)
        {
            return true;
        }
        else
        {
            // This prompt differs from the one in PreUseBP only in its second argument, 2 instead
            // of 1.
            UseItemConfirmationVO data = new UseItemConfirmationVO(string.Empty,
                                     UseItemConfirmationVO.apItemID,
                                     1,
                                     true,
                                     null,
                                     UseItemConfirmationVO.UseItemType.NormalType);
            SendNotification("module_use_item_prompt", data);
            return false;
        }
    }
    /// <summary>
    /// Get the bp current bp count if has enough to use
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool PreUseBP(int num)
    {
        if (mData.curBP >= num)
        {
            return true;
        }
        else
        {
            // When even a full bar cannot cover the cost, a tip replaces the item prompt. With
            // maxBP 10, a cost of 12 shows the tip, while a cost of 5 with curBP 3 offers an item.
            if (mData.maxBP < num)
            {
                string message = DataStr.getString("deck.saveTip.exceed");
                ConfirmationVO data = new ConfirmationVO(message, "Tip", 1, null, false);
                SendNotification("showConfirmation", data);
            }
            else
            {
                UseItemConfirmationVO data = new UseItemConfirmationVO(string.Empty,
                                         UseItemConfirmationVO.bpItemID,
                                         1,
                                         true,
                                         null,
                                         UseItemConfirmationVO.UseItemType.NormalType);
                SendNotification("module_use_item_prompt", data);
            }
            return false;
        }
    }

    #endregion

    #region item and gems

    /// <summary>
    /// Get the user resource count by result with string name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int GetResourceByName(string name)
    {
        // The lower-cased name selects "gold", "gems" or "friendpoint". Any other name returns 0
        // unless it is "item:" followed by an item type id.
        switch (name.ToLower())
        {
            case "gold":
                return mData.gold;
            case "gems":
                return mData.gems;
            case "friendpoint":
                return mData.friendPoint;
            default:
                // The prefix check uses the name as given. "item:42" looks up item type 42 in
                // ItemProxy, while "Item:42", an unparsable id or an unknown item returns 0.
                if (name.IndexOf("item:") == 0)
                {
                    int itemTypeId;
                    if (int.TryParse(name.Substring("item:".Length), out itemTypeId))
                    {
                        ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                        ItemVO itemVO = proxy.FindItem(itemTypeId);
                        if (itemVO != null)
                        {
                            return itemVO.itemCount;
                        }
                    }
                }
                break;
        }
        return 0;
    }

    #endregion

    public void ChangeName(string name)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "UserService.changeName");
        postData.Add("name", name);
        HDebug.Log("change name : " + name);
        DServerConnection.instance.Post<BaseVO>("api/user/changename.php", postData, ChangeNameCallBack);
    }

    public void ChangeNameCallBack(BaseVO data)
    {
        // The profile is refreshed in both branches. On failure, the error text is looked up under
        // "error." plus the reply code.
        if (data.success)
        {
            SendNotification("player_info_refresh");
        }
        else
        {
            SendNotification("player_info_refresh");
            ConfirmationVO message = new ConfirmationVO(DataStr.getString("error." + data.code), "Tip", 1, null, false);
            SendNotification("showConfirmation", message);
        }
    }

    /// <summary>
    /// Get other player instance by querying the user id
    /// </summary>
    /// <param name="uid"></param>
    public void GetOtherPlayerInfo(string uid)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "UserService.getOtherInfo");
        postData.Add("other", uid);
        HDebug.Log("request other player info : " + uid);
        DServerConnection.instance.Post<OtherInfoVO>("api/user/getotherinfo.php", postData, GetOtherPlayerInfoCallBack);
    }

    /// <summary>
    /// Open the other player info view after get the callback
    /// </summary>
    /// <param name="vo"></param>
    public void GetOtherPlayerInfoCallBack(OtherInfoVO vo)
    {
        SendNotification("module_player_info_other", vo);
    }

    /// <summary>
    /// Reallocate points by services
    /// </summary>
    public void ResetPoint()
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "UserService.reAllocatePoints");
        DServerConnection.instance.Post<ResetPointVO>("api/user/reallocatepoints.php", postData, ResetPointCallBack);
    }
    public void ResetPointCallBack(ResetPointVO vo)
    {
        if (vo.success == true)
        {
            SendNotification("module_player_point_reset_ok", vo);
        }
    }
        
    public void addPoints(int ap, int bp)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "UserService.allocatePoints");
        postData.Add("AP", ap.ToString());
        postData.Add("BP", bp.ToString());
        DServerConnection.instance.Post<BaseVO>("api/user/allocatepoints.php", postData, SavePointsCallBack);
    }
    public void SavePointsCallBack(BaseVO vo)
    {
        // The refresh is sent whether or not the allocation succeeded.
        SendNotification("player_info_refresh");
    }
    public static PlayerInfo GetPlayerInfo()
    {
        PlayerInfo ret = null;
        // This returns null when no proxy has been constructed; otherwise it reads the proxy
        // registered under NAME with the facade.
        if (_instance != null)
        {
            PlayerInfoProxy infoProxy = _instance.Facade.RetrieveProxy(NAME) as PlayerInfoProxy;
            ret = infoProxy.data;
        }

        return ret;
    }

    public bool LevelUpEventProcess()
    {
        // The event fires once: the snapshot is cleared after sending, so later calls return false
        // until the data setter queues another level-up.
        if (levelUpEventData != null)
        {
            SendNotification("module_level_up_anim", levelUpEventData);
            levelUpEventData = null;
            return true;
        }
        return false;
    }

    public bool IsItemFull(string type)
    {
        // Only "AP" and "BP" are recognised, and case matters; any other type is never reported
        // full.
        switch (type)
        {
            case "AP":
                return mData.curAP >= mData.maxAP;
            case "BP":
                return mData.curBP >= mData.maxBP;
        }
        return false;
    }

    public string GetItemFullStringKey(string type)
    {
        switch (type)
        {
            case "AP":
                return "chrome.stamina.confirmation";
            case "BP":
                return "chrome.mana.confirmation";
        }
        return type + " miss string of full!";
    }

    private bool IsCardFull(int addCardNum = 0)
    {
        // The check is strictly greater than. With maxCard 100 and curCard 98, adding 2 reaches
        // 100 and is not full, but adding 3 is.
        return mData.curCard + addCardNum > mData.maxCard;
    }

    private bool VaultCanCollect(int addCardNum = 0)
    {
        // Unlike IsCardFull, exact capacity already counts: curCard 100 with maxCard 100 returns
        // true.
        return mData.curCard >= mData.maxCard;
    }

    private bool IsCardFullWarningIgnored()
    {
        if (LastCardFullWarningIgnoreTime <= 0)
            return false;
        // The mute lasts 180 seconds. If started at 500, a check at 600 is muted and one at 700 is
        // not.
        if (Time.realtimeSinceStartup - LastCardFullWarningIgnoreTime < 180f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void StartCardFullWarningIgnore()
    {
        LastCardFullWarningIgnoreTime = Time.realtimeSinceStartup;
    }

    public void ResetCardFullWarningTimer()
    {
        LastCardFullWarningIgnoreTime = 0;
    }

    public bool ValutFullWarning(bool bCanBeIgnored, int addCardNum = 0)
    {
        // This warns from the moment storage is exactly full. It skips the warning only when the
        // caller allows muting and the window is running.
        if(!VaultCanCollect(addCardNum)) return false;
        if (bCanBeIgnored && IsCardFullWarningIgnored()) return false;
        return true;
    }

    /// <summary>
    /// Warn when the user card is full
    /// </summary>
    /// <param name="bCanBeIgnored">true if we can set warning ignoring</param>
    /// <param name="addCardNum">negative number if we need to add card</param>
    /// <returns></returns>
    public bool WarnCardFull(bool bCanBeIgnored, int addCardNum = 0)
    {
        // This warns only once the current count plus addCardNum exceeds maxCard. The mute window
        // applies only when bCanBeIgnored is true.
        bool isCardFull = IsCardFull(addCardNum);
        if (isCardFull == false) return false;
        if (bCanBeIgnored && IsCardFullWarningIgnored()) return false;
        return true;
    }

}
