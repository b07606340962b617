/*
 * Routes this object's NGUI clicks to OnClicked, which flips bForward and opens popList; Click
 * flips bForward only.
 */
using UnityEngine;

public class ArrowButton : MonoBehaviour {
	public UIPopupList popList;
	public bool bForward = true;
	// Use this for initialization
	void Start () {
		// Assigning replaces any click handler already set on this listener.
		UIEventListener.Get(gameObject).onClick = OnClicked;
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void OnClicked(GameObject go)
	{
		bForward = !bForward;
		var camera = this.gameObject.GetComponentInChildren<TweenRotation>();
		if (camera != null)
		{
		}
		// popList must be assigned, since it is called without a null check.
		popList.OnClick();
	}
	public void Click(GameObject go)
	{
		bForward = !bForward;
		var camera = this.gameObject.GetComponentInChildren<TweenRotation>();
		if (camera != null)
		{
		}
	}
}
