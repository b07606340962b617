/// <summary>
/// Plain pair of an event id string and an integer count; it does not derive from BaseVO.
/// </summary>
public class GoogleEventVO
{
	public string eventId;
	public int count;
}
