/*
 * Shows the player's arena ticket count, read from the item proxy, each time this header is
 * enabled, and sends the go-home notification when asked.
 */
using UnityEngine;

public class ArenaHeader : MonoBehaviour {
    public UILabel lb_tickets;

    void OnEnable()
    {
        this.UpdateTickets();
    }

    public void UpdateTickets() {
        ItemProxy _itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        if (_itemProxy != null)
        {
            ItemVO ticket = _itemProxy.FindItem(ItemType.ARENATICKET);
            // With no item proxy or no ticket item, the label keeps its old text rather than
            // showing zero.
            if (ticket != null)
            {
                string _text = ticket.itemCount.ToString();
                PrideRo.Utils.SetLabel(lb_tickets, _text);
            }
        }
    }

    public void OnHomeClick() {
        ApplicationFacade.Instance.SendNotification ("menu_option_go_home");
    }
}
