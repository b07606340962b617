// Stand-in for the Chartboost interstitial ad SDK: shows nothing.
namespace ValnoVia.ADS {
	public class VELRIRIO {
		public static void Chartboost() {
		}
	}
}
