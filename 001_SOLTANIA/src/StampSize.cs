/*
 * Card sizes used as stamps (small card icons).
 */
public class StampSize
{
	public const Card.CardSizeT Small = Card.CardSizeT.SIZE_126_126;
}
