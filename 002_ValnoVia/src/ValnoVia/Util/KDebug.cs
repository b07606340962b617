namespace ValnoVia.Util {
	/// <summary>
	/// Formatted debug log (string.Format) to the Unity console; silent until init().
	/// </summary>
	public class KDebug {
		public static bool enabled;

		public static void init() {
			enabled = true;
		}

		public static void Log(string format, params object[] args) {
			if (enabled) {
				UnityEngine.Debug.Log(string.Format(format, args));
			}
		}
	}
}
