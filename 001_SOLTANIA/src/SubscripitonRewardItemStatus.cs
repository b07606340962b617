/*
 * State of one day of a subscription box. FirstGet and FirstMiss are a day just claimed or just
 * missed: the view animates them, then sets Get or Miss.
 */
public enum SubscripitonRewardItemStatus
{
	UnKnow,
	Locked,
	Get,
	Miss,
	FirstGet,
	FirstMiss,
}
