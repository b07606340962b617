/*
 * Shows or hides a red alert object when setRedAlert is called.
 */
using UnityEngine;

public class SubscriptionRewardNotifier : MonoBehaviour
{
	public GameObject redAlert;

	private void Start()
	{
	}

	public void setRedAlert(bool set)
	{
		redAlert.SetActive(set);
	}

	private void Update()
	{
	}
}
