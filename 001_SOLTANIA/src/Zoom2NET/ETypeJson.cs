/*
 * Goods types as the server's JSON gives them (1 is an item), as ResourcePathConfig reads them.
 */
namespace Zoom2NET
{
	public enum ETypeJson
	{
		Item = 1,
	}
}
