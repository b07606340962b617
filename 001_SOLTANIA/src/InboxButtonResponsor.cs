/*
 * Registers its own mediator on start and seeds the badge with unread messages plus notices; a
 * click plays a tap sound and raises a static event.
 */
using System;
using UnityEngine;

public class InboxButtonResponsor : MonoBehaviour
{
    public InboxTip TipsView;


    void Start()
    {
        PureMVC.Patterns.Facade.Instance.RegisterMediator(new InboxButtonMediator(this));

        InboxProxy pxInbox = PureMVC.Patterns.Facade.Instance.RetrieveProxy("InboxProxy") as InboxProxy;
        int unreadTotal = pxInbox.unreadMessage + pxInbox.unreadNotices;
        TipsView.Init(unreadTotal);
    }

    private void OnInboxButtonClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        InboxClickHandler(this, new System.EventArgs());
    }

    /// <summary>
    /// Static, so one subscription hears clicks from every instance of this component.
    /// </summary>
    public static event EventHandler<EventArgs> InboxClickHandler;
}
