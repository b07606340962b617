/// <summary>
/// Ad payload with campaign and creative ids and picture, click-action and parameter strings that
/// start empty. dd keeps private ids and two strings.
/// </summary>
public class InterstitialAdsVO : BaseVO
{
	public int			campaignId;		// 活动ID
	public int			creativeId;		// 广告ID
	public string		adPic			= string.Empty;	// 广告Pic
	public string		adClickAction	= string.Empty;	// 如果启动协议，此处为跳转模块
	public string		adActionParam	= string.Empty;	// 如果启动协议，从当前处为参数
}

public class dd
{
	private int		campaignId;
	private int		creativeId;
	private string 	uid				= string.Empty;
	private string 	triggerType		= string.Empty;
}
