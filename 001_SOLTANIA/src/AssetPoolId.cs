/*
 * Which AssetPool texture provider keeps a download; the value indexes AssetPool's provider
 * list, so MAX is the number of providers. MAXID marks "no pool".
 */
public enum AssetPoolId
{
	DEFAULT,
	BG_QUEST,
	CARD_126,
	CARD_640,
	CREST_STYLE,
	CREST_EMBLEM,
	EVENT_CENTER,
	SWAP,
	ACHIEVEMENT_ICON,
	SMALL_CREST,
	DAILY_QUEST,
	SKILL_COMBO,
	MAX,
	MAXID = MAX,
}
