/*
 * The type of a shop or chest reward entry: 1 item, 2 card, 3 virtual item.
 */
public enum TPShopItemType
{
	ITEM = 1,
	CARD = 2,
	VITEM = 3,
}
