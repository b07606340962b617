namespace ValnoVia.Core {
	/// <summary>
	/// What KPlatform.getDeviceInfo reports of the device; sent to the server as JSON (mobileInfo).
	/// </summary>
	public class DeviceInfo {
		public string mobileId;
		public string model;
		public string osName;
		public string osVersion;
		public string carrierName;
		public string systemLanguage;
		public string gameVersion;

		public override string ToString() {
			return model + " " + osName + " " + osVersion + " " + systemLanguage;
		}
	}
}
