/*
 * Kind of quest map: the normal campaign, a boss, or a time-limited city event.
 * invalid means not set.
 */
public enum QuestType
{
	invalid = -1,
	none,
	normal,
	boss,
	cityEvent,
}
