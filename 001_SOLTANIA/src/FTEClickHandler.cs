/*
 * Forwards an OnClick message to clickHandler subscribers, passing itself as sender.
 */
using UnityEngine;

public class FTEClickHandler : MonoBehaviour {

	public string data;
	
	public event System.EventHandler<System.EventArgs> clickHandler;
	
	private void OnClick()
    {
		clickHandler.Invoke(this, new System.EventArgs());
    }
}
