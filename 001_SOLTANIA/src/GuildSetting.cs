/// <summary>
/// Guild values the server sends as numbers: GuildInfo.memberType (as GuildMemberType) and
/// GuildInfo.guildStatus (ACTIVE while no disband is pending).
/// </summary>
public class GuildSetting
{
	public enum MemberType
	{
		TYPE_LEADER = 1,
		TYPE_OFFICER = 2,
	}

	public enum GuildStatus
	{
		ACTIVE = 1,
	}
}
