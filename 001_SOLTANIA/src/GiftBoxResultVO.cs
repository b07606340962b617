/// <summary>
/// BaseVO response with an int array of gifts and GiftBoxItemVO entries under chest.
/// </summary>
public class GiftBoxResultVO : BaseVO
{
	public int[] gifts;
	public GiftBoxItemVO[] chest;
}
