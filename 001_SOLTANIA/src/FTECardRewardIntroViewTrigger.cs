using UnityEngine;

public class FTECardRewardIntroViewTrigger : MonoBehaviour {
	
	public FTECardRewardIntroView ParentView;

	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}
	
	public void OnSingleClick()
	{
		ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_chrome");
		ParentView.Release();
	}
}
