/// <summary>
/// Event list payload with the current id and an IngoreMask flag backed by a private field.
/// </summary>
public class EventCenterVO : BaseVO
{
    private bool bIngoreMask;
    public int curId;
    public EventItemInfo[] EventItems;
    public bool IngoreMask
    {
        get { return bIngoreMask; }
        set { bIngoreMask = value; }
    }
}
