/*
 * Clears the shown login error each time a submit arrives.
 */
using UnityEngine;

public class BeforeLogin : MonoBehaviour {

	public
	UILabel loginErrLabel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnSubmit(){
		// loginErrLabel must be assigned before any submit, or this line throws.
		loginErrLabel.text = string.Empty;
	}
}
