/// <summary>
/// Three compile-time string constants; a status matches only when it equals one of these values
/// exactly.
/// </summary>
public class CHECK_STATUS {

	public const string CHECK_UNKNOW = "check_unkow";
	public const string CHECK_STARTED = "check_started";
	public const string CHECK_COMPLETED = "check_completed";
}
