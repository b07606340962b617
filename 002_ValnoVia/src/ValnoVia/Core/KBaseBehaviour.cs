using UnityEngine;

namespace ValnoVia.Core {
	/// <summary>
	/// The named GameObject of a KBaseMgr: native code sends it "nativeCallBack" messages of the form "type:content".
	/// </summary>
	public class KBaseBehaviour : MonoBehaviour {
		protected internal KBaseMgr _mgr;

		public void nativeCallBack(string message) {
			int sep = message.IndexOf(':');
			int type = int.Parse(sep < 0 ? message : message.Substring(0, sep));
			if (_mgr != null) {
				_mgr.nativeCallBack(type, sep < 0 ? string.Empty : message.Substring(sep + 1));
			}
		}
	}
}
