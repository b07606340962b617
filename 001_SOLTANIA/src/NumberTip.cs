/*
 * Shows or hides a badge label. Init applies an unread count only once, and the SetContent
 * overloads set the text from a point count, a localized marker or any string. The badge is hidden
 * when there is nothing to show.
 */
using UnityEngine;

public class NumberTip:MonoBehaviour {
	public UILabel number;
	bool bInited;
	void Start(){
	}

	void Update(){
	}

	public void Init(int unread){
		if(!bInited){
			bInited=true;
			updateNumber (unread);
		}
	}
	public void SetContent(int points){
		int resetFlag = PlayerPrefs.GetInt ("usedResetPoint");
		// A PlayerPrefs flag of 0 with the feature unlocked shows the localized "new" text
		// whatever the points. Otherwise the badge shows only for points above 0, so 0 hides it.
		if (resetFlag == 0 && PlayerInfoProxy.IsResetPointFunctionUnlock ()) {
			this.gameObject.SetActive (true);
			number.text = DataStr.getString ("SystemMsg.new");
		} else {
			this.gameObject.SetActive (points > 0);
			number.text = "" + points;
		}
	}
	public void SetContent(string newtext){
		this.gameObject.SetActive(newtext != string.Empty);
		number.text = newtext;
	}
	public void updateNumber(int unread){
		bool activate = unread > 0;
		this.gameObject.SetActive(activate);
		PrideRo.Utils.SetLabel(number,"!");
	}
}
