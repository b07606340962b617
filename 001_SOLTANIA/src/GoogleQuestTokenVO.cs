/// <summary>
/// BaseVO response whose only added field is a token string.
/// </summary>
public class GoogleQuestTokenVO : BaseVO
{
	public string token;
}
