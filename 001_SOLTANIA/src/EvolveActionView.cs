/*
 * Runs the evolve screen's two card slots, card picker and gold cost. Awake creates the card
 * picker and deck status from prefabs so that Start can subscribe to the picker's drag events. A
 * drop is forwarded to actionHandler as a card-to-evolve action, and a drag start highlights an
 * empty slot. Both autoCardTips and OnCardDragStart treat ec_far as the slot to fill first and
 * ec_mom as the second.
 */
using System.Collections.Generic;
using ValnoVia.Core;
using PrideRo;
using UnityEngine;


[AddComponentMenu("CardGame/Evolve/EvolveActionView")]
public class EvolveActionView : MonoBehaviour
{
    public IActionHandler actionHandler;
    private CardPicker cardPicker;
    public CardPicker cardPickerPrefab;

    public GameObject go_deckStatusRoot;
    public DeckStatus deckStatusPrefab;

    private DeckStatus deckStatus;

    public UILabel l_gold;
    public UILabel l_cost;

    public EvolveCardItem ec_far;
    public EvolveCardItem ec_mom;

    public EXT_UITexture previewCard;

    public UILabel centerTip;

    public int curCost = 0;
    public TweenColor aniLeft;
    public TweenColor aniRight;
    public UITexture ut_midBg;

    public void DoEnable()
    {
       
        // DoDisable unloads the texture set here, so each DoEnable needs a matching DoDisable.
        TextureHelper.SetTexture(ut_midBg, TextureManager.Instance.GetTexture("UI/upgrade_bg_"));
    }

    public void DoDisable()
    {
        TextureHelper.UnloadTexture(ut_midBg);
    }

    public CardPicker picker
    {
        get { return cardPicker; }
    }

    void Awake()
    {
        cardPicker = Instantiate(cardPickerPrefab) as CardPicker;

        cardPicker.transform.parent = transform;
        cardPicker.transform.localScale = new Vector3(1, 1, 1);


        deckStatus = Instantiate(deckStatusPrefab) as DeckStatus;
        deckStatus.transform.parent = go_deckStatusRoot.transform;
        deckStatus.transform.localScale = Vector3.one;
        deckStatus.transform.localPosition = Vector3.zero;
    }
    void Start()
    {
        cardPicker.dragDropHandler += OnCardDragDrop;
        cardPicker.dragStartHandler += OnCardDragStart;
        ec_far.content = null;
        ec_mom.content = null;
        // Start runs after Awake, so deckStatus exists when updateCost calls UpdateCardNum.
        updateCost(0);
    }

    void OnEnable()
    {
    }

    public void autoCardTips()
    {
        // Highlights the first empty slot: the far slot while it is empty, then the mom slot while
        // it is empty. Once both are filled, neither is highlighted.
        if (ec_far.content == null)
        {
            ec_far.showSelect(true);
            ec_mom.showSelect(false);
        }
        else
        {
            ec_far.showSelect(false);
            ec_mom.showSelect(ec_mom.content == null);
        }
    }

    public void setData(PlayerInfo info)
    {
        l_gold.text = info.gold.ToString();
    }

    public void setCardList(List<DeckItemVO> cardList)
    {
        cardPicker.UpdateCardList(cardList);
        cardPicker.ReSort("level", true, "timestamp", true);
    }

    public void updateCost(int cost)
    {
        // Without player info the method returns before curCost or the label changes.
        if (PlayerInfoProxy.Instance() == null)
        {
            return;
        }
        PlayerInfo playerInfo = PlayerInfoProxy.Instance().data;
        if (playerInfo == null)
        {
            return;
        }
        curCost = cost;
        Utils.SetLabel(l_cost, cost);
        // Red when the cost exceeds gold, green otherwise: a cost of 500 with 300 gold is red, and
        // a cost of 300 with 300 gold is green.
        l_cost.color = (cost > playerInfo.gold) ? Color.red : Color.green;
        deckStatus.UpdateCardNum();
    }

    public void showGoldTip(bool b)
    {
    }

    public void showPreviewCardId(string id)
    {
        // Only null versus non-null matters; the id's value is not used.
        if (id == null)
        {
            centerTip.text = DataStr.getString("upgrade.Evolve.BonusTip");
        }
        else
        {
            centerTip.text = DataStr.getString("upgrade.Evolve.EvolveTip");
        }
    }

    public void OnCardDragDrop(object sender, SimpleEventArgs args)
    {
        SoundHelper.PlaySFX("UI/Card/Place", 1);
        TurnOffHighLightFrame();
        // args.data must be a List<object> whose first entry is the dropped CardListItem; that
        // item's data is passed to actionHandler.
        List<object> objectContainer = args.data as List<object>;
        CardListItem targetCradItem = objectContainer[0] as CardListItem;
        actionHandler.handleAction(EvolveConstants.ACTION_CARD_CLICK_TO_EVOLVE, targetCradItem.data, targetCradItem);
    }

    public void OnCardDragStart(object sender, SimpleEventArgs args)
    {
        if (ec_far.content == null || ec_mom.content == null)
        {
            // Nothing is highlighted once both slots are filled; otherwise the left frame shows
            // while the far slot is empty, and the right frame shows when only the mom slot is
            // empty.
            ShowHighLightFrame(ec_far.content == null);
        }
    }

    public void ShowHighLightFrame(bool isLeft)
    {
        aniLeft.gameObject.SetActive(isLeft);
        aniRight.gameObject.SetActive(!isLeft);
    }

    public void TurnOffHighLightFrame()
    {
        aniLeft.gameObject.SetActive(false);
        aniRight.gameObject.SetActive(false);
    }
}
