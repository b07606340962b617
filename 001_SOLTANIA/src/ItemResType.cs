/*
 * DeckItemVO.resType values: a card shown as one picture (CardSimple) or as layers
 * (CardMultiLayer).
 */
public class ItemResType
{
	public const int STORY_MODE = 0;
	public const int STAND_ALONE = 1;
}
