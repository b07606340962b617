namespace ValnoVia.Core {
	/// <summary>
	/// The store the build is made for; curPlat picks the KPay sender on Android.
	/// </summary>
	public class KPlat {
		public const int GOOGLE = 0;
		public const int AMAZON = 1;

		public static int curPlat = GOOGLE;
	}
}
