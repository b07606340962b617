/*
 * The chat rooms a chat panel keeps messages for; the realm's (global) room is the one opened.
 */
public enum ChatRoomType
{
	REALM,
}
