/// <summary>
/// Server tip message made of a key and an array of strings.
/// </summary>
public class ServerTipMsg
{
    public string key;
    public string[] est;
}
