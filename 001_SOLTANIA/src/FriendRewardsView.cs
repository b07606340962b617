/*
 * Drives the friend-code reward screen in two modes chosen by FriendRewardsVO.bShowInvite. Invite
 * mode shows the player's code, the accepted count and a reusable list of collect-item rows. Input
 * mode shows a code entry field and a preview of the inviter rewards. Button presses go out
 * through actionHandler with one of the FR_ action names, and card and row clicks are forwarded to
 * the handlers set by the owner. showExtraRewards opens a lazily created reward dialog on top of
 * the view.
 */
using System.Collections.Generic;
using UnityEngine;
using ValnoVia;
using ValnoVia.Core;
using PrideRo;

public class FriendRewardsView : MonoBehaviour
{
    /// <summary>
    /// Action names passed to actionHandler.handleAction for the share, confirm and introduce
    /// buttons.
    /// </summary>
    public const string FR_FACEBOOK = "fr_facebook";
    public const string FR_CONFIRM = "fr_confirm";
    public const string FR_INTRODUCE = "fr_introduce";

    public FriendRewardsCollectItemView.OnCollectItemClick listItemClickHandler;
    public FriendRewardsCollectItemView.OnRewardCardClick cardClickHandler;
    public IActionHandler actionHandler;

    public GameObject inputPanel;
    public GameObject invitePanel;
    public GameObject homeButton;

    public Card cardPrefab;
    public ItemObj itemPrefab;

    public TierGachaRewardDialog friendRewardsPrefab;
    private TierGachaRewardDialog friendRewardsDialog;

    public UILabel m_titleLb;

    // share to facebook button
    public GameObject facebookShareButton;

    // show collected items here
    public GameObject inviteItemObj;
    /// <summary>
    /// Row views kept across SetContent calls. The list only grows, and surplus rows are hidden
    /// instead of destroyed.
    /// </summary>
    public List<FriendRewardsCollectItemView> m_CollectItemList = new List<FriendRewardsCollectItemView>();
    public UITable inviteTable;
    public UIDraggablePanel inviteDragPanel;

    public UILabel m_myCodeLb;
    public UILabel m_acceptTipLb;
    public UILabel m_acceptedLb;

    public GameObject confirmObj;
    public GameObject confirmedObj;
    public GameObject confirmButton;

    public Transform rewardRoot;
    public UIGrid inputRewardsGrid;

    // input field
    public UILabel m_inviterCodeLb;

    // introduce button
    public GameObject introduceButton;

    /// <summary>
    /// Each button is wired only when assigned in the inspector.
    /// </summary>
    void Awake()
    {
        if (homeButton != null)
        {
            UIEventListener.Get(homeButton).onClick = OnHomeClick;
        }

        if (facebookShareButton != null)
        {
            UIEventListener.Get(facebookShareButton).onClick = OnFacebookClick;
        }

        if (introduceButton != null)
        {
            UIEventListener.Get(introduceButton).onClick = OnIntroduceClick;
        }

        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = OnConfirmInviterCodeClick;
        }

        // The share button is hidden on the "iPod4,1" device model. This line assumes
        // facebookShareButton is assigned.
        if (KPlatform.getDeviceInfo().model == "iPod4,1")
        {
            facebookShareButton.SetActive(false);
        }
    }

    void OnHomeClick(GameObject obj)
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    void OnFacebookClick(GameObject obj)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(FR_FACEBOOK, null, this);
        }
    }

    void OnIntroduceClick(GameObject obj)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(FR_INTRODUCE, null, this);
        }
    }

    void OnConfirmInviterCodeClick(GameObject obj)
    {
        if (actionHandler != null)
        {
            // The entered code is lowercased before it is sent with the confirm action.
            actionHandler.handleAction(FR_CONFIRM, m_inviterCodeLb.text.ToLower(), this);
        }
    }

    /// <summary>
    /// Forwards row clicks to the handler assigned by the owner. It is attached to every row
    /// created in SetContent.
    /// </summary>
    private void ItemClickHandler(FriendRewardsCollectItemVO collectitem)
    {
        listItemClickHandler(collectitem);
    }

    private void CardClickHandler(DeckItemVO card)
    {
        cardClickHandler(card);
    }

    /// <summary>
    /// Rebuilds whichever panel the VO selects and also tells the side toolbar which entry to
    /// highlight.
    /// </summary>
    public void SetContent(FriendRewardsVO vo)
    {
        if (vo.bShowInvite)
        {
            m_titleLb.text = DataStr.getString("friendcode.invite.title2");

            // Left slide bar, show invite, change color here
            ApplicationFacade.Instance.SendNotification("showSideToolBar", "friend_rewards_invite");

            // DestroyImmediate removes each child at once, so index 0 always holds the next
            // remaining one. The inner loop runs exactly childCount times and empties each row's
            // reward root.
            for (int i = 0; i < m_CollectItemList.Count; ++i)
            {
                for (int j = m_CollectItemList[i].rewardsRoot.transform.childCount; j > 0; --j)
                {
                    Transform childTran = m_CollectItemList[i].rewardsRoot.transform.GetChild(0);
                    DestroyImmediate(childTran.gameObject);
                }
            }

            inputPanel.SetActive(false);
            invitePanel.SetActive(true);

            // The drag position is reset only when the VO asks for it, so a refresh can keep the
            // player's scroll position.
            if(vo.bResetDragPanel)
            {
                inviteDragPanel.ResetPosition();
            }

            m_myCodeLb.text = vo.myFriendCode;
            m_acceptedLb.text = vo.availableUserCount.ToString();
            m_acceptTipLb.text = string.Format(DataStr.getString("friendcode.invite.invitenumber2"), vo.levelLimit);

            if (vo.collectItems != null && vo.collectItems.Length > 0)
            {
                inviteDragPanel.gameObject.SetActive(true);

                // Creates only the missing rows. For example, with 2 existing rows and 5 items,
                // rows 2, 3 and 4 are instantiated and wired once, then reused on later calls.
                for (int i = m_CollectItemList.Count; i < vo.collectItems.Length; ++i)
                {
                    GameObject obj = Instantiate(inviteItemObj) as GameObject;
                    obj.name = "InviteReward" + i;
                    obj.transform.parent = inviteDragPanel.transform;
                    obj.transform.localScale = Vector3.one;
                    m_CollectItemList.Add(obj.GetComponent<FriendRewardsCollectItemView>());

                    m_CollectItemList[i].clickCollectItemHandler += ItemClickHandler;
                    m_CollectItemList[i].clickRewardCardHandler += CardClickHandler;
                }

                // Rows beyond the item count stay in the list but are deactivated. With 5 rows and
                // 3 items, rows 3 and 4 are hidden.
                for (int i = vo.collectItems.Length; i < m_CollectItemList.Count; ++i)
                {
                    m_CollectItemList[i].gameObject.SetActive(false);
                }

                for (int i = 0; i < vo.collectItems.Length; ++i)
                {
                    m_CollectItemList[i].SetContent(vo.collectItems[i], vo.levelLimit);
                }

                inviteTable.Reposition();
            }
            else
            {
                inviteDragPanel.gameObject.SetActive(false);
            }

        }
        else
        {
            m_titleLb.text = DataStr.getString("friendcode.invite.title1");

            // Left slide bar, show input, change color here
            ApplicationFacade.Instance.SendNotification("showSideToolBar", "friend_rewards_input");

            invitePanel.SetActive(false);
            inputPanel.SetActive(true);

            // The entry field is cleared each time input mode is shown.
            m_inviterCodeLb.text = string.Empty;

            SetInputState(vo.inputState == 1);

            // Empties the reward preview the same way as the invite rows, always destroying child
            // 0.
            for(int i = rewardRoot.GetChildCount(); i > 0; --i)
            {
                Transform childTran = rewardRoot.GetChild(0);
                DestroyImmediate(childTran.gameObject);
            }

            // With no inviter rewards the preview stays empty and the grid is not repositioned.
            if(vo.invitedRewards == null || vo.invitedRewards.Length <= 0)
            {
                return;
            }

            for(int i = 0; i < vo.invitedRewards.Length; ++i)
            {
                // At most FriendRewardsMediator.inputRewardMax rewards are shown. Null entries
                // still count toward that limit.
                if (i == FriendRewardsMediator.inputRewardMax) 
                {
                    break;
                }

                if (vo.invitedRewards [i] != null) 
                {
                    // A card reward takes priority over an extra. The reward's count is written
                    // into the card VO itself before display.
                    if (vo.invitedRewards [i].card != null) {
                        DeckItemVO cardVO = vo.invitedRewards [i].card;
                        cardVO.count = vo.invitedRewards [i].count;
                        Card card = Instantiate (cardPrefab) as Card;
                        card.SetContent (cardVO, null, false, false);
                        card.lb_num.color = Color.green;
                        // Card clicks reach cardClickHandler through OnCardClick and
                        // CardClickHandler.
                        card.clickHandler += OnCardClick;
                        card.transform.parent = rewardRoot;
                        card.transform.localScale = Vector3.one;
                        card.transform.localPosition = Vector3.zero;
                    } else if (vo.invitedRewards [i].extra != null) {
						// fixData runs before the count is copied and the item is displayed.
						vo.invitedRewards[i].extra.fixData();

                        vo.invitedRewards [i].extra.count = vo.invitedRewards [i].count;
                        ItemObj item = Instantiate (itemPrefab) as ItemObj;
                        item.SetContent (vo.invitedRewards [i].extra);
                        // The name label reuses the tip label's color and sits 80 units above the
                        // item.
                        item.l_name.color = m_acceptTipLb.color;
                        item.l_name.gameObject.SetActive (true);
                        item.l_name.transform.localPosition = new Vector3 (0, 80, -3);
                        item.l_num.color = Color.green;
                        item.transform.parent = rewardRoot;
                        item.transform.localScale = Vector3.one;
                        item.transform.localPosition = Vector3.zero;
                    }
                }
            }
            
            inputRewardsGrid.Reposition();
        }
    }

    /// <summary>
    /// True shows the confirmed state and hides the confirm controls, and false does the reverse.
    /// </summary>
    public void SetInputState(bool confirmok)
    {
        confirmObj.SetActive(!confirmok);
        confirmedObj.SetActive(confirmok);
    }

    /// <summary>
    /// The index refers to m_CollectItemList, so it must be below the number of rows created so
    /// far.
    /// </summary>
    public void SetCollectButtonState(int index)
    {
        m_CollectItemList[index].SetCollectButtonState();
    }

    public void OnCardClick(object sender, SimpleEventArgs args)
    {
        DeckItemVO deckVo = args.data as DeckItemVO;
        CardClickHandler(deckVo);
    }

    /// <summary>
    /// The dialog is instantiated on first use and reused afterwards. The callback replaces any
    /// earlier one on each call.
    /// </summary>
    public void showExtraRewards(QuestRewardNewVO[] rewards, System.Action callback = null)
    {
        if (friendRewardsDialog == null)
        {
            friendRewardsDialog = Instantiate(friendRewardsPrefab) as TierGachaRewardDialog;
        }

        friendRewardsDialog.transform.parent = transform;
        friendRewardsDialog.transform.localScale = Vector3.one;
        // A z of -401 places the dialog in front of this view.
        friendRewardsDialog.transform.localPosition = new Vector3(0, 0, -401);
        friendRewardsDialog.SetTitleText("friendcode.invite.rewards");
        friendRewardsDialog.setRewards(rewards, -1, -1);
		friendRewardsDialog.closeCallback = callback;
        friendRewardsDialog.show(true);

        // The screen adapter is readjusted after showing, once the dialog is parented and visible.
        friendRewardsDialog.GetComponent<ScreenAdapter>().ReAdjust();
    }
}
