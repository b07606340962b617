using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// The guild entrance for a player in no guild: the level and gold a new guild needs, and buttons
/// to look for a guild to join, to found one, or to leave.
/// </summary>
public class GuildGateView : MonoBehaviour
{
	public const string AC_JOIN_BTN_CLICKED = "action_join_btn_clicked";
	public const string AC_CREATE_BTN_CLICKED = "action_create_btn_clicked";
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";

	public IActionHandler actionHandler;
	public UILabel needLevelLabel;
	public UILabel needGoldLabel;
	public UIImageButton createButton;
	public GameObject joinButton;
	public GameObject closeButton;

	public GuildVO vo;

	void Start()
	{
		UIEventListener.Get(joinButton).onClick = OnJoinClicked;
		UIEventListener.Get(createButton.gameObject).onClick = OnCreateClicked;
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(GuildVO getVo)
	{
		vo = getVo;
		PrideRo.Utils.SetLabel(needLevelLabel, vo.needLevel);
		PrideRo.Utils.SetLabel(needGoldLabel, vo.needGold);
		createButton.isEnabled = vo.status != StatuesCode.NEED_LEVEL;
	}

	void OnJoinClicked(GameObject go)
	{
		actionHandler.handleAction(AC_JOIN_BTN_CLICKED, null, this);
	}

	void OnCreateClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CREATE_BTN_CLICKED, vo, this);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}
}
