/*
 * Item ids with a fixed meaning.
 */
public class ItemType
{
	public const int ARENATICKET = 3;
}
