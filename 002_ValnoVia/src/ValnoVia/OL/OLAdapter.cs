// Stand-in for the OL tracking SDK: keeps the player id and dev flag it is given, sends nothing.
namespace ValnoVia.OL {
	public class OLAdapter {
		public static bool isDev;
		public static string puid;

		public static void Init() {
		}
	}
}
