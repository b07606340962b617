/*
 * Value object carrying a chainEnd value alongside BaseVO's fields.
 */
using UnityEngine;

public class StreakItemUsedVO : BaseVO
{
	public int chainEnd;
	
	public StreakItemUsedVO()
	{
	}
}
