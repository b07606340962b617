/*
 * Which item list ItemService.getItems returns (the "from" field).
 */
public enum ItemSource
{
	BACKPACK = 0,
	SHOP = 1,
}
