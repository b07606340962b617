/*
 * Displays a single leader card slot. SetContent stores the DeckItemVO and switches between the
 * empty look, with the tip shown, and the filled look, with the lock and card shown; clicks arrive
 * through the UIClicker events wired in Start.
 */
using UnityEngine;

public class LeaderSlot : MonoBehaviour
{
    public GameObject go_lock;
    public GameObject go_shine;
    public Card leaderCard;

    public DeckItemVO data;

    public UIClicker clicker;
    public GameObject go_tip;

    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
        clicker.singleClickHandler += OnSingleClick;
        clicker.doubleClickHandler += OnDbClick;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
    }

    public bool IsEmpty()
    {
        return data == null;
    }

    public void Clear()
    {
        SetContent(null);
    }

    public void SetContent(DeckItemVO vo)
    {
        data = vo;
        if (vo == null)
        {
            // An empty slot hides the lock and card and shows the tip.
            go_lock.SetActive(false);
            go_tip.SetActive(true);
            leaderCard.SetActive(false);
        }
        else
        {
            go_lock.SetActive(true);
            go_tip.SetActive(false);
            leaderCard.SetActive(true);
            leaderCard.CardId = data.imgID.ToString();
            leaderCard.SetDecroator(data);
        }
    }

    public void OnSingleClick(object sender, SimpleEventArgs args)
    {
        MergePanelView view = NGUITools.FindInParents<MergePanelView>(gameObject);
        if (view != null)
        {
        }
    }

    public void OnDbClick(object sender, SimpleEventArgs args)
    {
        // Double click forwards the stored data to the card browser notification; for an empty
        // slot that data is null.
        ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
    }

    public void SetActive(bool bActive)
    {
        // Only the shine object is toggled, and a missing shine is skipped.
        if (go_shine != null)
        {
            go_shine.SetActive(bActive);
        }
    }
}
