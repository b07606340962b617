namespace ValnoVia.Core {
	/// <summary>
	/// Receives the actions of a view or service: action name, its data and the object that sent it.
	/// </summary>
	public interface IActionHandler {
		void handleAction(string action, object data, object sender);
	}
}
