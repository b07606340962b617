/// <summary>
/// Server, app and CDN URLs plus push settings with a URL, a debug flag and an enable flag.
/// </summary>
public class URLVO : BaseVO
{
    public string serverUrl;
    public string appUrl;
    public string cdnUrl;
    public KPushSet kpush;
}

public class KPushSet
{
    public string serverUrl;
    public bool debug;
    public bool enable;
}
