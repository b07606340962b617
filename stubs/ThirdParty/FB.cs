// Stand-in for the Facebook SDK for Unity (outside SDK, not rebuilt): nobody is ever logged in.
public static class FB
{
	public static bool IsLoggedIn
	{
		get { return false; }
	}
}
