/*
 * Stages of the start-up chain that MainMediator walks through before the game is playable.
 */
public enum PRE_STATUS
{
	PRE_INIT,
	PRE_SIGN_OK,
	PRE_GDS_STRING_OK,
	PRE_END,
}
