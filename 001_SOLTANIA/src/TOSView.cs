/*
 * Terms screen. The two links open external pages, and OK sets PlayerPrefsProxy.AgreeTOS, sends
 * PRE_GDS_STRING_OK and destroys this object.
 */
using UnityEngine;

public class TOSView : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnTOSClicked()
	{
		Application.OpenURL ("https://www.studio.example/corporate/tos_eula");
	}

	public void OnPPClicked()
	{
		Application.OpenURL ("https://www.studio.example/corporate/privacy-policy");
	}

	public void OnOKClicked()
	{
		PlayerPrefsProxy.AgreeTOS = 1;
		ApplicationFacade.Instance.SendNotification ("PRE_GDS_STRING_OK");
		gameObject.SetActive (false);
		Debug.Log ("TOS clicked!");
		Destroy (gameObject);
	}
}
