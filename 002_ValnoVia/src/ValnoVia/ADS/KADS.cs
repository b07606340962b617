// Stand-in for the ad and analytics SDKs (New Relic, Facebook, MAT, Nanigans, UserVoice): does nothing.
namespace ValnoVia.ADS {
	public class KADS {
		public static void StartNewRelic() {
		}

		public static void InitFacebook() {
		}

		public static void InitMAT(bool isNewUser) {
		}

		public static void TrackNanigansEvent(string userId, string type, string name) {
		}

		public static void OpenUserVoice(int uid, string name) {
		}
	}
}
