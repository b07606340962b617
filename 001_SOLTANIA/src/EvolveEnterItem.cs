/*
 * Entry button on the evolve home screen: a click sends its configured action string to the
 * handler, and the title and description setters write straight to their labels.
 */
using UnityEngine;
using ValnoVia.Core;

[AddComponentMenu("CardGame/Evolve/Item/EvolveEnterItem")]
public class EvolveEnterItem : MonoBehaviour
{
    public string buttonAction;
    public IActionHandler actionHandler;
    public UILabel l_title;
    public UILabel l_desc;

    public void onClick()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(buttonAction, null, this);
        }
    }

    public string title
    {
        set
        {
            l_title.text = value;
        }
    }

    public string desc
    {
        set
        {
            l_desc.text = value;
        }
    }
}
