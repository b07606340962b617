public class Constants
{
	// A guild member's rank, as GuildVO.memberType carries it; lower is higher.
	public enum MemberType
	{
		LEADER = 1,
		OFFICER = 2,
		MEMBER = 3,
	}
}
