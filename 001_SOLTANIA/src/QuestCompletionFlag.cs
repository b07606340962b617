/*
 * The server's flag (a number) telling whether an area list's full-completion reward was claimed
 * (AreaListVO.claimFullRewards). No code reads its values yet, so it names none.
 */
public enum QuestCompletionFlag
{
}
