/*
 * Fills the arena top bar with the player's deck rank sprite, total attack and hit points, the
 * current and maximum values, and the ticket count. The player info and the item proxy supply
 * these. SetContent must be called to fill it, since Start does nothing. Four optional click
 * targets each raise the showConfirmation notification with a localized help text. The home button
 * sends the go-home notification.
 */
using UnityEngine;

public class ArenaTopInfo : MonoBehaviour {
    public UILabel totalATK, totalHP, lb_tickets;
    public UISprite sp_rank;
    public UILabel lb_bp;
    public GameObject clicked1, clicked2, clicked3, clicked4;
    
    /// <summary>
    /// Any click target left unassigned is skipped, so its area has no handler.
    /// </summary>
    void Awake()
    {

        if (clicked1 != null)
        {
            UIEventListener.Get(clicked1).onClick = OnClick1;
        }

        if (clicked2 != null)
        {
            UIEventListener.Get(clicked2).onClick = OnClick2;
        }

        if (clicked3 != null)
        {
            UIEventListener.Get(clicked3).onClick = OnClick3;
        }

        if (clicked4 != null)
        {
            UIEventListener.Get(clicked4).onClick = OnClick4;
        }
    }

	void Start () {
	
	}
	
	public void SetContent() {


        // If no player info exists, the stat labels keep their old values, but tickets are still
        // refreshed below.
        PlayerInfo _playerInfoProxy = PlayerInfoProxy.GetPlayerInfo();
        if (_playerInfoProxy != null)
        {
            // The sprite name comes from the lower-cased rank, e.g. "S" gives "common_rank_s".
            // MakePixelPerfect resizes the widget to that sprite's native size.
            sp_rank.spriteName = "common_rank_" + _playerInfoProxy.deckRank.ToLower();
            sp_rank.MakePixelPerfect();

            PrideRo.Utils.SetLabel(totalATK, _playerInfoProxy.deckATK);
            PrideRo.Utils.SetLabel(totalHP, _playerInfoProxy.deckHP);
            // For example, curBP 3 and maxBP 10 show "3/10".
            PrideRo.Utils.SetLabel(lb_bp, _playerInfoProxy.curBP + "/" + _playerInfoProxy.maxBP);



        }


        this.UpdateTickets();
    }

    public void UpdateTickets()
    {
        ItemProxy _itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        if (_itemProxy != null)
        {
            ItemVO ticket = _itemProxy.FindItem(ItemType.ARENATICKET);
            // With no ticket item the label keeps its previous text.
            if (ticket != null)
            {
                PrideRo.Utils.SetLabel(lb_tickets, ticket.itemCount);
            }

        }
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    public void OnClick1(GameObject obj)
    {
        // All four confirmations differ only in their localized text key; the other arguments are
        // the same.
        ConfirmationVO _confirmationVO = new ConfirmationVO(DataStr.getString("chrome.deckRank.confirmation"), string.Empty, 1, null, false);
        ApplicationFacade.Instance.SendNotification("showConfirmation", _confirmationVO);
    }

    public void OnClick2(GameObject obj)
    {
        ConfirmationVO _confirmationVO = new ConfirmationVO(DataStr.getString("chrome.hp.confirmation"), string.Empty, 1, null, false);
        ApplicationFacade.Instance.SendNotification("showConfirmation", _confirmationVO);
    }

    public void OnClick3(GameObject obj)
    {
        ConfirmationVO _confirmationVO = new ConfirmationVO(DataStr.getString("chrome.attack.confirmation"), string.Empty, 1, null, false);
        ApplicationFacade.Instance.SendNotification("showConfirmation", _confirmationVO);
    }

    public void OnClick4(GameObject obj)
    {
        ConfirmationVO _confirmationVO = new ConfirmationVO(DataStr.getString("chrome.ticket.confirmation"), string.Empty, 1, null, false);
        ApplicationFacade.Instance.SendNotification("showConfirmation", _confirmationVO);
    }
}
