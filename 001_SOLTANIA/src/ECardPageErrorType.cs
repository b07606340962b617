/*
 * Why a card cannot be taken on a card page; UICardPage.GetErrorStr gives the text shown.
 */
public enum ECardPageErrorType
{
	CARD_FULL,
	CARD_DUPLICATED,
	CARD_IN_PARTY,
	CARD_LOCKED,
	CARD_MAX_LEVEL,
}
