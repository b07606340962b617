/// <summary>
/// Holds the locally stored player settings, login credentials and one-time UI flags. useNaidLogin
/// is true only when naid and access_token are both non-null and non-empty; privetor_id is not
/// checked.
/// </summary>
public class PlayerPrefsVO
{
    public bool music;
    public bool sfx;
	public string naid;
	public string privetor_id;
	public string access_token;
    public bool isBindPrivetorId; // 控制界面的第一次显示，有了naid就不显示了
	public bool switchAppLang;
	public string lang;  // 如果这个不为null 证明曾经手动切换过语言
    public string email;
    public string gcid;
    public string gaid;
    public int FTEStatus; // FTE进行的步骤，中间断掉有用到
    public bool isReadCastleStory;
    public bool isShowNewInventory;
    public bool isShowNewAchieve; 
    public bool isShowNewDailyQuest;

    public bool isFoilEntered;

    public bool isCollectionEntered;


    public string readEventIDs;  // 已经显示过的活动ID列表


    public bool useNaidLogin()
    {
        return naid != null && naid.Length > 0 && access_token != null && access_token.Length > 0;
    }
}
