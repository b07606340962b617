/*
 * At start, sets the UIPanel clip height to screen height minus the object's vertical offset, so
 * the clip spans downward from its origin.
 */
using UnityEngine;

public class PanelClipRangeAdapt : MonoBehaviour {

	void Start () {
		float adaptHeight = UIRoot.screenHeight - Mathf.Abs( this.transform.localPosition.y );
		UIPanel panel = this.GetComponent<UIPanel>();
		if( null != panel ){
			Vector4 vec4 = panel.clipRange;
			vec4.w = adaptHeight;
			vec4.y = -adaptHeight / 2.0f;
			panel.clipRange = vec4;
		}
	}



	void Update () {
	
	}
}
