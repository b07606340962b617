/*
 * Drives the card-merge screen: the leader storage holds the hero card to enhance, and the
 * follower storage holds the cards it will consume. The first card dropped from the picker becomes
 * the hero, which switches the picker from hero cards to trash cards; later cards go to the
 * follower unless they are in a deck. Each StorageUpdateHandler event recomputes the enhanced
 * preview and gold cost, and SetMergeEnable grays the merge button when either storage is empty or
 * gold is short. SaveContent sends the request, and OnEnhanceReply applies the result.
 */
using System.Collections.Generic;
using UnityEngine;

using PureMVC.Interfaces;

public class MergePanelView : MonoBehaviour
{
    public StorageFollower follower;
    public StorageLeader leader;

    public CardPicker cardPickerPrefab;
    public CardPicker picker;

    public GameObject go_deckStatusRoot;
    public DeckStatus deckStatusPrefab;
    private DeckStatus deckStatus;

    /// <summary>
    /// The current leader card; null means the picker lists hero candidates rather than trash
    /// cards.
    /// </summary>
    private DeckItemVO hero;

    public UILabel lb_userGold;
    public UILabel lb_costGold;

    public GameObject shine_left;
    public GameObject shine_right;

    /// <summary>
    /// Keeps the max-level tip to one showing per chosen hero; it is reset when a new hero is
    /// picked.
    /// </summary>
    private bool bMaxLevelTip = false;
    private int totalCostGold;


    // Use this for initialization
    void Awake()
    {
        // The picker and deck status are built from prefabs here, before Start subscribes to the
        // picker's drag events.
        picker = Object.Instantiate(cardPickerPrefab) as CardPicker;
        picker.transform.parent = transform;
        picker.transform.localScale = new Vector3(1, 1, 1);

        deckStatus = Object.Instantiate(deckStatusPrefab) as DeckStatus;
        deckStatus.transform.parent = go_deckStatusRoot.transform;
        deckStatus.transform.localScale = Vector3.one;
        deckStatus.transform.localPosition = Vector3.zero;
    }

    void OnEnable()
    {

    }

    void Start()
    {
        picker.dragDropHandler += OnCardListItemDragDrop;
        picker.dragStartHandler += OnCardListItemDragStart;
        follower.StorageUpdateHandler += OnStorageUpdate;
        leader.StorageUpdateHandler += OnStorageUpdate;
        follower.DragOutHandler += OnFollowerCardDragout;
        leader.DragOutHandler += OnLeaderCardDragout;
    }

    public void Clear()
    {
        hero = null;

        follower.ClearSlots();
        leader.ClearSlots();
    }

    public void SetContent()
    {
        UpdateUserGold();
        SetCardList();
    }

    private void UpdateUserGold()
    {
        PlayerInfo pInfo = PlayerInfoProxy.GetPlayerInfo();
        PrideRo.Utils.SetLabel(lb_userGold, pInfo.gold);

        deckStatus.UpdateCardNum();

    }

    public void SaveContent()
    {
        if (hero != null)
        {
            List<int> tc = follower.getTrashCards();

            PlayerInfo pInfo = PlayerInfoProxy.GetPlayerInfo();
            CalcTotalCost();

            // The request is skipped when the cost exceeds the player's gold; a zero cost always
            // passes.
            if (totalCostGold > 0 && totalCostGold > pInfo.gold)
            {
                return;
            }

            // Sends the hero gid together with the follower gids in slot order.
            GetProxy().EnhanceCard(hero.gid, tc);
        }
    }

    public void OnEnhanceReply(EnhanceResultVO vo)
    {
        if (vo.success)
        {
            // On success the enhanced card becomes the hero and the consumed followers are
            // cleared; gold is refreshed either way.
            hero = vo.newCard;
            leader.Preview(vo.newCard);
            follower.ClearSlots();
        }

        UpdateUserGold();
    }

    public void SetMergeEnable()
    {
        SideButtonGrayVO vo = new SideButtonGrayVO(string.Empty, true);
        vo.tag = "merge";
        // Gray when there is no leader, no follower, or the cost from the latest CalcTotalCost
        // exceeds gold.
        vo.isGray = (leader.GetFilledSlotNum()==0) || (follower.GetFilledSlotNum()==0) || (totalCostGold > PlayerInfoProxy.GetPlayerInfo().gold);

        ApplicationFacade.Instance.SendNotification("set_side_bar_gray", vo);
    }

    private void SetDisplayRare()
    {
        ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "display_rare");
    }

    private void AutoAdd(CardListItem card)
    {
        if (hero == null)
        {
            // The first drop sets the hero and switches the picker list, and the max-level tip is
            // re-armed for the new hero.
            bMaxLevelTip = false;
            hero = card.data;
            AddLeaderCard(card);
            SetCardList();
        }
        else
        {
            // Cards that are in a deck cannot be consumed; the tip is shown and nothing moves.
            bool inDeck = GetProxy().IsCardInDeck(card.data.gid);
            if (inDeck)
            {
                picker.deckTip.ShowTip(DataStr.getString("upgrade.enhance.tip.inparty"));
                return;
            }

            AddTrashCard(card);
        }
    }

    public void OnCardListItemDragDrop(object sender, SimpleEventArgs args)
    {
        var itemData = args.data as List<object>;
        var cardListItem = itemData[0] as CardListItem;

        AutoAdd(cardListItem);
        shine_left.gameObject.SetActive(false);
        shine_right.gameObject.SetActive(false);
    }

    public void OnCardListItemDragStart(object sender, SimpleEventArgs args)
    {
        bool leaderEmpty = leader.GetEmptySlot() != null;
        bool followerEmpty = follower.GetEmptySlot() != null;

        // The left shine marks the leader while it has room, otherwise the right shine marks the
        // follower; when neither has an empty slot, both shines are left as they are.
        if (leaderEmpty || followerEmpty)
        {
            shine_left.gameObject.SetActive(leaderEmpty);
            shine_right.gameObject.SetActive(!leaderEmpty);
        }        
    }

    public void OnFollowerCardDragout(object sender, SimpleEventArgs args)
    {
        var vo = args.data as List<object>;
        DeckItemVO card = vo[1] as DeckItemVO;

        picker.AddCard(card, true);
        GetProxy().AddCard(card);
    }

    public void OnLeaderCardDragout(object sender, SimpleEventArgs args)
    {
        // Returns the hero to both the picker and the proxy, then clears it so the next drop picks
        // a new hero.
        picker.AddCard(hero, true);
        GetProxy().AddCard(hero);
        hero = null;

        leader.Preview(null);
        SetCardList();        
    }

    public void OnStorageUpdate(object sender, SimpleEventArgs args)
    {
        if (hero == null)
        {
            leader.Preview(null);
        }
        else
        {
            // The preview compares the computed enhanced card against the current hero.
            DeckItemVO vo = GetGdsProxy().CalcEnhancedPreview(hero, follower.GetDeckItems());
            leader.Preview(vo, hero);

            if (vo.level >= vo.maxLevel && !bMaxLevelTip)
            {
                bMaxLevelTip = true;
                string tmpStr = DataStr.getString("enhance.level.max");
                ConfirmationVO cVO = new ConfirmationVO(tmpStr, "Tip", 1, null, false);
                ApplicationFacade.Instance.SendNotification("showConfirmation", cVO);
            }
        }

        CalcTotalCost();
        SetMergeEnable();
    }

    private void AddLeaderCard(CardListItem view)
    {
        // The card leaves the proxy and the picker only if the storage accepted it.
        if (leader.AddCard(view.data))
        {           
            GetProxy().DelCard(view.data.gid);
            picker.DelCard(view);

            ApplicationFacade.Instance.SendNotification("fte_finish_draging");
        }
    }

    private void AddTrashCard(CardListItem view)
    {
        if (follower.AddCard(view.data))
        {
            GetProxy().DelCard(view.data.gid);
            picker.DelCard(view);

            ApplicationFacade.Instance.SendNotification("fte_finish_draging");
        }
    }

    private void ReplaceCard(CardListItem card, StorageItem slot)
    {
        slot.DragOut(false);
        slot.DragIn(card.data);

        GetProxy().DelCard(card.data.gid);
        picker.DelCard(card);
    }

    public void SetCardList()
    {
        // The list rebuild is deferred through FPSDisplay.SetTimeout, with 150 as its delay
        // argument.
        FPSDisplay.SetTimeout(150, () =>
        {
            _SetCardList();
        });        
    }

    public void _SetCardList()
    {
        // An empty leader lists hero candidates sorted by level then star; otherwise trash cards
        // are listed, sorted by star then timestamp. Both focus the first item.
        if (leader.IsEmpty())
        {
            picker.UpdateCardList(GetProxy().GetHeroCards());
            picker.ReSort("level", true, "star", true);
            picker.FocusOnIndex(0);
        }
        else
        {
            List<DeckItemVO> list = GetProxy().GetTrashCards();
            picker.UpdateCardList(list);
            picker.ReSort("star", false, "timestamp", true);
            picker.FocusOnIndex(0);
        }
    }

    public int CalcTotalCost()
    {
        // The cost is zero without a hero, and the label turns red when the cost exceeds the
        // player's gold.
        totalCostGold = 0;
        if (hero != null)
        {
            totalCostGold = GetGdsProxy().CalcEnhanceCost(hero, follower.GetDeckItems());
        }

        PrideRo.Utils.SetLabel(lb_costGold, totalCostGold);

        if (totalCostGold > PlayerInfoProxy.GetPlayerInfo().gold)
        {
            lb_costGold.color = Color.red;
        }
        else
        {
            lb_costGold.color = Color.white;
        }

        return totalCostGold;
    }

    private MergeProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("MergeProxy") as MergeProxy;
    }

    private GDSProxy GetGdsProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
    }
}
