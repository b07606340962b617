/// <summary>
/// Redeem response carrying whether the redemption succeeded.
/// </summary>
public class RedeemV0 : BaseVO
{
    public bool redemptionSucccess;
}
