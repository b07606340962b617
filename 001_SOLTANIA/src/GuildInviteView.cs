/*
 * Popup that sends a guild invite: Start wires the send and close buttons and fetches the
 * GuildProxy, and either button hides the popup.
 */
using UnityEngine;

public class GuildInviteView : MonoBehaviour {

    public UIInput playerNameInput;
    public GameObject sendGO;
    public GameObject closeBtn;
    private GuildProxy gp;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(sendGO).onClick = OnSendBtnClicked;
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClicked;
        gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnNameSubmit(string input) {
    }

    public void OnSendBtnClicked(GameObject go) {
        // The typed name is trimmed and passed straight to inviteJoinGuild, and the popup hides
        // right away without waiting for a reply.
        string playerName = playerNameInput.text.Trim();
        gp.inviteJoinGuild(playerName);
        gameObject.SetActive(false);
    }
    public void OnCloseBtnClicked(GameObject go) {
        playerNameInput.label.color=Color.grey;
        gameObject.SetActive(false);
    }
}
