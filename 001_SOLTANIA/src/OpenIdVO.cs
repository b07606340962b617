/// <summary>
/// OpenIdLoginRequestVO carries the open id, platform type and token that its constructor sets.
/// OpenIdInfoVO holds the account ids and tokens tied to an open id.
/// </summary>
public class OpenIdLoginRequestVO
{
    public string openId;
    public string type;
    public string token; // for google play login
    public OpenIdLoginRequestVO(string _openId, string _type, string _token)
    {
        this.openId = _openId;
        this.type = _type;
        this.token = _token;
    }
}

public class OpenIdInfoVO : BaseVO
{
    public string player_openid;
    public string access_token;
    public string naid;
    public string openid;
    public string type;
}
