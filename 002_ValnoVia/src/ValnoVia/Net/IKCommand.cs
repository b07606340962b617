namespace ValnoVia.Net {
	/// <summary>
	/// A command a KPackMgr encodes to send.
	/// </summary>
	public interface IKCommand {
	}
}
