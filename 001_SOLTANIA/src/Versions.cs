/*
 * Build settings of this client: the version sent to the server and whether this is a development
 * build (server list and mobile-id field on the loading screen) or a release build.
 */
public static class Versions
{
	public const string game_version = "1.0.0";

	public static readonly bool isDevelop = false;
}
