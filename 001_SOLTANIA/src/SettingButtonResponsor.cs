/*
 * Turns a settings button click into a sideBarClick notification that asks for the settings
 * module.
 */
using UnityEngine;

public class SettingButtonResponsor : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnSettingButtonClick()
	{
		ApplicationFacade.Instance.SendNotification("sideBarClick", "module_setting", null);
	}
}
