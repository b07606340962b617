/*
 * One card slot in a deck column: it builds a Card child from cardPrefab and forwards touch
 * gestures to the DeckColumnView on its parent. Long press, drag, drop, click and double click go
 * to matching column methods, with this item passed for clicks. SetContent shows the card and a
 * border matching its type, or hides the card when there is no data or it is not to be shown.
 */
using ValnoVia.Core;
using UnityEngine;

public class DeckColumnItemView : UIClicker
{
    public DeckItemVO data;

    public UISprite sp_border;

    private DeckColumnView column;
    private Card card;

    public Card cardPrefab;

    public GameObject go_leader;

    void Awake()
    {
        // Built in Awake so the card exists before any SetContent call; z -1 keeps it in front of
        // the border.
        card = Instantiate(cardPrefab) as Card;

        card.transform.parent = this.transform;
        card.transform.localPosition = new Vector3(0, 0, -1);
        card.transform.localScale = new Vector3(1, 1, 1);
    }

	void Start ()
	{
        // The direct parent must hold the DeckColumnView; gestures before Start have no column to
        // reach.
        column = this.transform.parent.GetComponent<DeckColumnView>();
 	}
    
    public void ShowLeader(bool bShow)
    {
        go_leader.SetActive(bShow);
    }

    public void SetAlpha(bool bTransparent)
    {
        if (bTransparent)
        {
            sp_border.alpha = 0.3f;
        }
        else
        {
            sp_border.alpha = 1;
        }
    }

    public override void OnLongPressed()
    {
        column.OnLongPress(true);
    }

    public override void OnLongPressOver()
    {
        column.OnLongPress(false);
    }

    public override void OnDragging()
    {
        // mLastDelta is the drag movement passed on by UIClicker.
        column.OnDraging(mLastDelta);
    }

    public override void OnDragOver()
    {
        column.OnDrop();
    }

    /// <summary>
    /// Left empty; plain clicks go through Unity's OnClick message below instead.
    /// </summary>
    public override void OnSingleClick()
    {
    }

    void OnClick()
    {
        column.OnOneClick(this);
    }

    public override void OnDbClick()
    {
        column.OnDbClick(this);
    }
    
    public void SetContent(DeckItemVO vo,bool bShow)
    {
        // Reset to the normal border first so a hidden or empty slot keeps no old type border.
        sp_border.spriteName = BorderSpriteName.normal1;
        data = vo;
        if (data != null && bShow)
        {
            card.gameObject.SetActive(true);
            card.SetContent(data);
            if (sp_border != null)
            {
                sp_border.spriteName = BorderSpriteName.getSpriteByBorderType1(data.borderType);
            }
        }
        else
        {
            card.gameObject.SetActive(false);
        }
    }
}
