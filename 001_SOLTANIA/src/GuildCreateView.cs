/*
 * Collects the guild name, description and join type. OnCreateClicked copies the inputs into
 * myInfo and trims and checks the name; only a valid name reaches actionHandler as
 * AC_CREATE_BTN_CLICKED. Close raises AC_CLOSE_BTN_CLICKED. SetContent enables the create button
 * only when the player's gold covers the cost.
 */
using UnityEngine;
using ValnoVia.Core;
using PrideRo;

public class GuildCreateView : MonoBehaviour
{
    /// <summary>
    /// The mediator compares against these constants, so the two string values only need to stay
    /// distinct.
    /// </summary>
    public const string AC_CREATE_BTN_CLICKED = "action_join_btn_clicked";
    public const string AC_CLOSE_BTN_CLICKED  = "action_close_btn_clicked";

    public IActionHandler actionHandler;
    public UIInput nameInput;
    public UIInput descInput;
    public UIImageButton createButton;
    public GameObject closeButton;

    public UILabel moneyCostLabel;
    public JoinTypeItem joinType;
    public CreateInfo myInfo = new CreateInfo();

	// Use this for initialization
	void Start ()
	{
        UIEventListener.Get(createButton.gameObject).onClick = OnCreateClicked;
        UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
    public void OnNameSubmit(string input)
    {
        myInfo.name = input;
        myInfo.name = myInfo.name.Trim();
        // On submit a name is only warned about, and only if it is shorter than 3 characters or
        // fails the string check; for example "ab " trims to "ab" and shows the tip. No upper
        // limit is checked here.
        if (!Utils.IsValidGuildString(myInfo.name) || myInfo.name.Length < 3)
        {
            ConfirmationVO vo = new ConfirmationVO(DataStr.getString("guild.create.nameTip"), string.Empty, 1, null, true);
            ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
        }
    }
    public void OnDescSubmit(string input)
    {
        myInfo.desc = input;
        if (myInfo.desc.Length > 140)
        {
        }
    }
    void OnCreateClicked(GameObject go)
    {
        myInfo.joinType = joinType.joinType;
        myInfo.name = nameInput.text;
        myInfo.desc = descInput.text;

        myInfo.name = myInfo.name.Trim();
        // For example, "  Knights  " trims to "Knights" (7 characters) and passes; a 2- or
        // 17-character name shows the name tip and stops.
        if (!Utils.IsValidGuildString(myInfo.name) || myInfo.name.Length < 3 || myInfo.name.Length > 16)
        {
            ConfirmationVO vo = new ConfirmationVO(DataStr.getString("guild.create.nameTip"), string.Empty, 1, null, true);
            ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
            return;
        }
        HDebug.Log("name:" + myInfo.name);
        actionHandler.handleAction(AC_CREATE_BTN_CLICKED, null, this);
    }
    void OnCloseClicked(GameObject go)
    {
        actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
    }
    public void Reset()
    {
        myInfo.Reset();
        nameInput.text = string.Empty;
        descInput.text = string.Empty; 
    }

    public void SetContent(GuildVO getVo)
    {
        if (getVo != null)
        { 
			// For example, gold 500 against needGold 1000 disables the button and shows the cost
			// in red. A null getVo leaves both unchanged.
			var st = getVo.playerInfo.gold >= getVo.needGold;
            createButton.isEnabled = st;
            moneyCostLabel.text = getVo.needGold.ToString();
            if (!st)
            {
                moneyCostLabel.color = Color.red;
            }
            else
            {
                moneyCostLabel.color = Color.white;
            }
        }
    }
}
