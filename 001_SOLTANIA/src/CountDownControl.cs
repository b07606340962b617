/*
 * The guild options page's countdown to the guild's disbanding, in whole seconds from the server.
 */
public class CountDownControl : CountDown
{
	public void SetContent(int seconds)
	{
		CountDownSecond = seconds;
	}
}
