// Stand-in for iTween (outside tweening library, not rebuilt): a tween reaches its end at once, sending its final value
// to the onupdate method and then, unless it loops, calling the oncomplete method, by SendMessage.
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		linear,
		easeInOutSine
	}

	public enum LoopType
	{
		none,
		pingPong
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Send(target, args, "onupdate", args["to"]);
		object loop = args["looptype"];
		if (loop == null || (loop is LoopType && (LoopType)loop == LoopType.none))
			Send(target, args, "oncomplete", args["oncompleteparams"]);
	}

	private static void Send(GameObject target, Hashtable args, string key, object value)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject receiver = args[key + "target"] as GameObject ?? target;
		if (receiver != null)
			receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}
