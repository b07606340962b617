/*
 * The player to block or unblock in chat: uid, name and hero card.
 */
public class BlockPlayerVO
{
	public string uid;
	public string name;
	public int hero;

	public BlockPlayerVO(string uid, string name, int hero)
	{
		this.uid = uid;
		this.name = name;
		this.hero = hero;
	}
}
