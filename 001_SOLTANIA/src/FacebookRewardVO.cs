/// <summary>
/// Facebook binding state with a spark reward, plus a save-success result.
/// </summary>
public class FacebookRewardVO : BaseVO
{
    public bool isBoundFacebook;
    public FacebookRewardDetail reward;
}

public class SaveFacebookRewardVO : BaseVO
{
    public bool success;
}

public class FacebookRewardDetail
{
    public int spark;
}
