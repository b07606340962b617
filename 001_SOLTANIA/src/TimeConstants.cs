/*
 * Time spans in seconds.
 */
public class TimeConstants
{
	public const int SECOND_PER_15MIN = 15 * 60;
}
