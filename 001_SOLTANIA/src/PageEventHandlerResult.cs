/*
 * What a card page handler (drop, click, drag start, mark) answers to the UICardPageItem that
 * asked: the action to take and its argument (an ECardPageErrorType for ERROR, a bool for MARK,
 * an index or a DeckItemVO for DELETE, REPLACE and ADD).
 */
public struct PageEventHandlerResult
{
	public PageEventHandlerResultId errorId;
	public SimpleEventArgs arguments;
}
