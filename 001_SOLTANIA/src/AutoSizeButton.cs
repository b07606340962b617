/*
 * Every frame, sets the button target's x scale to the label's scaled text width plus a 20-unit
 * margin, never below minWidth.
 */
using UnityEngine;

public class AutoSizeButton : MonoBehaviour {

	public UIImageButton btn;
	public UILabel		lb_text;
	public float		minWidth = 220;
	
	// Update is called once per frame
	void Update () {


		Vector2 textSize = lb_text.relativeSize * lb_text.transform.localScale.x;
		float btnWidth = Mathf.Max(minWidth, textSize.x + 20);		// 20 = text offset;
		
		Vector3 lp = btn.target.transform.localScale;
		btn.target.transform.localScale = new Vector3( btnWidth, lp.y, 1 );	
	}
}
