/// <summary>
/// A text field the native keyboard of PrivetorInputMgr writes into.
/// </summary>
public interface IPrivetorInput {
	void setText(string text);
}
