/*
 * Ids looked up in the game data that have a fixed meaning.
 */
public class DataLookupsCache
{
	public enum FixItemIdEnum
	{
		ITEM_CREST_BADGE = 14,
	}
}
