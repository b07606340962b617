/*
 * Clickable wrapper around a CommonReward: a click forwards to the reward and then runs an
 * optional callback.
 */
using System;
using UnityEngine;
using PrideRo;

public class ExtraReward : MonoBehaviour
{
	public Action clickCallBack;

	public CommonReward reward;

	void Start()
	{
		gameObject.GetComponent<UIEventListener>().onClick += onClick;
		// Card-profile opening is switched on at start. CanOpenCardInfo reads and writes the same
		// flag.
		reward.openCardProfile = true;
	}

	bool CanOpenCardInfo
	{
		get
		{
			return reward.openCardProfile;
		}
		set
		{
			reward.openCardProfile = value;
		}
	}
	
	void Update()
	{
	}

	void onClick(GameObject obj)
	{
		reward.OnClick();
		
		// The callback is optional and runs after the reward's own click handling.
		if (clickCallBack != null)
		{
			clickCallBack();
		}

		Debug.Log("ExtraReward::onClick");
	}
}
