/// <summary>
/// Pairs a side button tag with a context string.
/// </summary>
public class SideButtonParam
{
    public string tag;
    public string context;
    public SideButtonParam(string tag, string context)
    {
        this.tag = tag;
        this.context = context;
    }
}
