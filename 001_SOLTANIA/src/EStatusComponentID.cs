/*
 * Which TopStatusBarComponent a top status bar call addresses.
 */
public enum EStatusComponentID
{
	ESC_Gold,
	ESC_CardNum,
	ESC_CenterTitle,
	ESC_FriendPoints,
	ESC_InventoryStackNum,
}
