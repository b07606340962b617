/*
 * Items with their own handling. Values between SINGLE_PLAYER_END and MULTI_PLAYER_END are the
 * special items of the shared inventory.
 */
public enum SpecialItemType
{
	None,
	SubscriptionBox,
	SINGLE_PLAYER_END,
	MULTI_PLAYER_END,
}
