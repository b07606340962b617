/*
 * The action a card page handler asks UICardPageItem to take. NOTHING (the default) does nothing.
 */
public enum PageEventHandlerResultId
{
	NOTHING,
	ERROR,
	MARK,
	ADD,
	DELETE,
	REPLACE,
	SHOWINFO,
	GALLARY,
}
