namespace ValnoVia.KPush
{
	/// <summary>
	/// Types of the native push callbacks (KPush.nativeCallBack).
	/// </summary>
	public class KPushType
	{
		public const int REGISTERED = 1;
		public const int REG_FAILED = 2;
		public const int ANDROID_PUSH = 3;
	}
}
