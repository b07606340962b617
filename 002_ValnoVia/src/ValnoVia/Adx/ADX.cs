// Stand-in for the AdX install and event tracking SDK: does nothing.
namespace ValnoVia.Adx {
	public class ADX {
		public static void reportAppOpen() {
		}

		public static void SendAdXEvent(string name, string data, string currency) {
		}
	}
}
