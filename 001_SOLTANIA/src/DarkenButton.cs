/*
 * Tints this button's target sprite and an optional front sprite grey while the button is held,
 * and sets both back to white on release.
 */
using UnityEngine;

public class DarkenButton : MonoBehaviour {
	public UISprite frontSprite;
	Color darkenColor = new Color(0.7f,0.7f,0.7f,1f);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// NGUI sends OnPress with true on press and false on release; the target sprite comes from the
	/// UIImageButton on this same object.
	/// </summary>
	void OnPress(bool pressed){
		UISprite sprite = GetComponent<UIImageButton>().target;
		if(sprite != null)
		{
			if(pressed)
				sprite.color = darkenColor;
			else
				sprite.color = Color.white;
		}
		if(frontSprite != null)
		{
			if(pressed)
				frontSprite.color = darkenColor;
			else
				frontSprite.color = Color.white;
		}
	}
}
