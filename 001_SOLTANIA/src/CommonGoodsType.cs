/*
 * The type of a goods entry (CommonGoodsVO.type), as ResourcePathConfig.ItemPathConfig reads it.
 */
public enum CommonGoodsType
{
	ITEM = 1,
	CARD = 2,
}
