/*
 * One goods entry the server sends when items are used or collected (type as in
 * CommonGoodsType, subtype the id, count); fixData fills the display name and icon.
 */
public class CommonGoodsVO : RewardBaseVO
{
}
