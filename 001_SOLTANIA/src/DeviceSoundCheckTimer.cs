/*
 * Raises its Tick event once when Unity calls Start; pausing the application does nothing.
 */
using UnityEngine;

public class DeviceSoundCheckTimer : MonoBehaviour {

	public event System.EventHandler Tick;

	
	protected void RaiseTick()
	{
		if(Tick != null)
			Tick(this, System.EventArgs.Empty);
	}
	
	void OnApplicationPause(bool paused)
	{

	}
	
	void Start()
	{
		RaiseTick();
	}
}
