// Stand-in for the native system calls (Google advertising id): there is no advertising id, GetGAID answers "".
namespace ValnoVia.Sys {
	public class KSysMgr {
		protected static KSysMgr _instance;

		public static KSysMgr getInstance() {
			if (_instance == null) {
				_instance = new KSysMgr();
			}
			return _instance;
		}

		public void CallNativeGAID() {
		}

		public string GetGAID() {
			return string.Empty;
		}
	}
}
