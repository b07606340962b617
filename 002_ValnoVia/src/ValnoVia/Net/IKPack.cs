namespace ValnoVia.Net {
	/// <summary>
	/// A packet decoded by a KPackMgr; it needs a public constructor without arguments.
	/// </summary>
	public interface IKPack {
	}
}
