/// <summary>
/// GachaEventsVO wraps an array of events, each with a uid, a card id and a time.
/// </summary>
public class GachaEventVO
{
	public int uid;
	public int cardId;
	public int time;
}

public class GachaEventsVO : BaseVO
{
	public GachaEventVO[] events;
}
