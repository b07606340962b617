/*
 * One cell of the follower grid. SetContent stores a DeckItemVO, showing the card image when one
 * is set and the empty background when it is null, and the click overrides act on the stored data.
 */
using UnityEngine;

public class TrashCard : UIClicker
{
    public UITexture icon;

    public GameObject bgCon;

    public DeckItemVO data;

    // Use this for initialization
    void Awake()
    {
    }

    void OnEnable()
    {
    }

    void Start()
    {

    }

    public void SetContent(DeckItemVO vo)
    {
        data = vo;
        // The background is visible only for empty cells.
        bgCon.SetActive(vo == null);
        if (data != null)
        {
            CardUtils.SetCard_126(icon, (object)data.imgID);
        }
        else
        {
            CardUtils.SetCardNull(icon);
        }
    }

    public override void OnSingleClick()
    {
        // Empty cells ignore single clicks, including the base handling.
        if (data == null)
        {
            return;
        }

        base.OnSingleClick();

        HDebug.Log("Trash is clicked");
        MergePanelView view = NGUITools.FindInParents<MergePanelView>(gameObject);
        if (view != null)
        {
        }
    }

    public override void OnDbClick()
    {
        // Double clicks are not filtered and forward data even when it is null.
        base.OnDbClick();
        ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
    }
}
