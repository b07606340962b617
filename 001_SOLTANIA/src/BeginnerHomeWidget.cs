/*
 * A beginner home tile that forwards clicks to its action handler as ITEM_CLICK, passing itself
 * and no data.
 */
using UnityEngine;


public class BeginnerHomeWidget : MonoBehaviour {

    public ValnoVia.Core.IActionHandler actionHandler;
    public const string ITEM_CLICK = "item_click";

    public UILabel l_time;

    public void onClick() {
        actionHandler?.handleAction(BeginnerHomeWidget.ITEM_CLICK, null, this);
    }
}
