/*
 * Raises tabClickHandler with this tab as sender and null arguments each time OnTabClick runs,
 * provided a handler is subscribed.
 */
using UnityEngine;

public class CardTab : MonoBehaviour
{
    public int mIndex;
    public UISprite sp_icon;

    public event System.EventHandler<SimpleEventArgs> tabClickHandler;

    public void Awake()
    {
    }

    public void OnEnable()
    {

    }

    public void Start()
    {
    }

    public void OnTabClick()
    {
        HDebug.Log("Tab is clicked...\n");
        if (tabClickHandler != null)
        {
            tabClickHandler(this, null);
        }
    }
}
