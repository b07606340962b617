/*
 * Result panel with two ResultCardItem views for the source cards, a card instantiated from a
 * prefab for the new card, and labels comparing stats before and after. Clicking the new card
 * sends a detail action carrying that card; the panel's own click sends close.
 */
using UnityEngine;
using ValnoVia.Core;

public class EvolveResultView : MonoBehaviour {

    public const string AC_CLOSE = "close";
    public const string AC_DETAIL = "detail";

    public IActionHandler actionHandler;
    public ResultCardItem citem1;
    public ResultCardItem citem2;
    public UILabel bl_hp;
    public UILabel bl_atk;
    public UILabel l_stats;
    public UILabel br_hp;
    public UILabel br_atk;
    public DUILocalize title;

    public Card cardPrefab;
    public GameObject go_card;
    private Card cardObj;

    protected DeckItemVO newVO;

	void Awake()
    {
        // Awake builds the card so Start can subscribe to its click event; cardPrefab and go_card
        // must be assigned.
        cardObj = GameObject.Instantiate(cardPrefab) as Card;
        cardObj.transform.parent = go_card.transform;
        cardObj.transform.localPosition = Vector3.zero;
        cardObj.transform.localScale = Vector3.one;
    }

    void Start ()
    {
        cardObj.clickHandler += new System.EventHandler<SimpleEventArgs>(OnCardClick);
	}
	
    public void showCards(DeckItemVO vo1, DeckItemVO vo2, DeckItemVO newvo, string titleKey = "", bool isFoil = false)
    {
        newVO = newvo;

        if( citem1 != null )
{
            citem1.SetContent(vo1);
        }
        if( citem2 != null )
{
            citem2.SetContent(vo2);
        }
        cardObj.SetContent(newvo, null);
        // The before value removes both sources' bonuses from the new stat: new HP 500 with
        // bonuses 40 and 60 shows 400. For foil, the first source's own HP is shown. vo1 must be
        // non-null, and vo2 must be too unless isFoil.
        bl_hp.text = ((isFoil)? vo1.HP : (newvo.HP - vo1.getBonusHP() - vo2.getBonusHP())).ToString("f0") + "[-]";
        bl_atk.text = ((isFoil)? vo1.ATK : (newvo.ATK - vo1.getBonusATK() - vo2.getBonusATK())).ToString("f0") + "[-]";
        br_hp.text = newvo.HP.ToString();
        br_atk.text = newvo.ATK.ToString();

        // An empty key leaves the title's current text unchanged.
        if (title != null && !string.IsNullOrEmpty(titleKey))
        {
            title.SetKey(titleKey);
        }
    }

	protected void OnClick()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(AC_CLOSE, null, this);
        }
    }

    protected void onCardDetail()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(AC_DETAIL, newVO, this);
        }
    }

    public void OnCardClick(System.Object sender, SimpleEventArgs args)
    {  
        HDebug.Log("OnCardClick ............ \n");
        onCardDetail();
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }
}
