/// <summary>
/// Deserialized form of one received JSON line: integer type plus string data.
/// </summary>
public class SocketData
{
	public int type;
	public string data;
}
