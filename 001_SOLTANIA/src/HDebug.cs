/*
 * The game's debug log; hands each message to Unity's console.
 */
using UnityEngine;

public class HDebug
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}
