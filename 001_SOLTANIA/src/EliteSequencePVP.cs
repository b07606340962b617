using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;
using PureMVC.Interfaces;

/// <summary>
/// Item to show in the reward list.
/// </summary>
public class ItemObj : MonoBehaviour
{
    public EXT_UITexture image;
    public OTA_UITexture ota_image;
    public UILabel l_name;
    public UILabel l_num;
    /// <summary>
    /// Fills the name and count labels, then picks the art source: card art through ota_image when
    /// the reward resolves to a card and ota_image is assigned, otherwise the texture named by
    /// fix_icon. A null vo leaves the previous content as it was.
    /// </summary>
    public virtual void SetContent(RewardBaseVO vo)
    {
        if (vo!=null)
        {
            l_name.text=vo.fix_name;
            l_num.text="x"+vo.count;
            // A zero count hides the count label, so no "x0" is shown.
            l_num.gameObject.SetActive(vo.count!=0);
            // Clearing the material here, and again in the icon branch, means both art paths start
            // with no material on image.
            image.material=null;
            GDS_CardVO card = vo.GetCard();
            if (card != null && ota_image != null)
            {
                // Card art is requested at the 126x126 size and pool, passing the card's foil
                // flag.
                ota_image.SetLatestCardRes(card.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126, card.IsFoil);
            }
            else
            {
                image.material=null;
                image.setTexture(TextureManager.Instance.GetTexture(vo.fix_icon), false);
            }
        }
    }
    /// <summary>
    /// Releases the texture held by image; does nothing when image is unassigned.
    /// </summary>
    public void Clean()
    {
        if (image!=null)
        {
            image.releaseTexture();
        }
    }
}
/// <summary>
/// PVPPanel adds no members to UIPanel.
/// </summary>
public class PVPPanel : UIPanel
{

}

/// <summary>
/// Base for list entries: setting data stores it and at once calls updateContents, which subclasses
/// override to rebuild their view.
/// </summary>
public class PVPBaseItem
    : UIDragPanelContents
{
    protected System.Object _data;
    public IActionHandler actionHander;
    /// <summary>
    /// Assigning data triggers a redraw through updateContents every time, even when the same
    /// object is assigned again.
    /// </summary>
    public System.Object data
    {
        get { return _data; }
        set
        {
            _data = value;
            updateContents(_data);
        }
    }

    protected virtual void updateContents(System.Object _data)
    {

	}

	/// <summary>
	/// Forwards an action to actionHander, using this item as sender and the item's current data as
	/// payload when null is passed; nothing happens when no handler is set.
	/// </summary>
	public void callHanderAction(string action, System.Object data = null,System.Object sender = null)
	{
		if(sender == null)
			sender = this;
		// Because null means "use the item's data", a caller cannot forward an explicit null
		// payload.
		if(data == null)
			data = this.data;
		if(actionHander != null)
		{
			actionHander.handleAction(action, data, sender);
		}
    }

    public virtual void updateSeconds(long dt)
    { }


}
/// <summary>
/// PVPRewardItem draws one reward tier: a header (might or rank), then a grid of cards followed by
/// items, then resizes its background, collider and splicer to fit the grid.
/// </summary>
public class PVPRewardItem : PVPBaseItem
{

    public GameObject backGround;     
    public Card card_Prefab;
    public ItemObj item_Prefab;
    public GameObject go_might;
    public GameObject go_rank;
    public GameObject go_here;
    public GameObject go_splicer;
    public UILabel lb_rankTip;
    public UILabel lb_might_num;
    public UILabel lb_might_name;
    public UILabel lb_giftbox_tip;
    public UIImageButton btn_giftbox;

    /// <summary>
    /// startX, startY, dX, dY and COL define the grid: cells advance by dX along a row of COL
    /// entries, and each new row steps down by dY.
    /// </summary>
    public int startX;
    public int startY;
    public int dX;
    public int dY;
    public int COL = 3;
    public float cardZoom = 0.9f;
    public GameObject rewardCon;
    /// <summary>
    /// Offsets added to each card's cell position; itemCenterOffsetX and itemCenterOffsetY do the
    /// same for item entries.
    /// </summary>
    public float cardCenterOffsetX = 80f;
    public float cardCenterOffsetY = -100f;
    public float itemCenterOffsetX;
    public float itemCenterOffsetY;
    /// <summary>
    /// Z depth for cards; items are placed at item_ZIndex - 1.
    /// </summary>
    public float item_ZIndex = -20;
	
    private void Start()
    {
       
    }

    protected override void updateContents(System.Object _data)
    {
        base.updateContents(_data);

        ArenaRewardVO vo1 = _data as ArenaRewardVO;
        vo1.fixData();
        // A positive points value selects the might header; otherwise the rank header is shown,
        // provided go_rank is assigned.
        if(vo1.points > 0 && go_might != null)
        {
            SetHeaderMight(vo1);
        }
        else if(go_rank != null)
        {
            //rank
           SetHeaderRank(vo1);
        }

        // posY starts one row above startY because the first entry (num becomes 0) triggers a row
        // break that subtracts dY, landing the first row at startY.
        int posX = startX;
        float posY = startY + dY;
        // num is shared by the card and extra loops, so items continue the same grid after the
        // cards. Example with COL 3: two cards take cells 0 and 1, the first item takes cell 2 in
        // that row, and the second item opens a new row.
        int num = -1;
        if(vo1.card!=null)
        {
            foreach (RewardCardVO vo in vo1.card)
            {
                num++;
                if (num % COL == 0)
                {
                    posX = startX;
                    posY = posY - dY;
                }

                Card card = GameObject.Instantiate(card_Prefab) as Card;
                card.transform.parent = rewardCon.transform;
                card.SetContent(vo, null, false, false);
                // The count text is written after SetContent, so it replaces whatever SetContent
                // put in lb_num.
                if (card.lb_num!=null)
                {
					card.lb_num.text = "x" + vo.count;
                }
                card.transform.localScale = new Vector3(cardZoom, cardZoom, 1);
                card.transform.localPosition = new Vector3(posX + cardCenterOffsetX, posY +cardCenterOffsetY, item_ZIndex); 
                // Only cards whose prefab has a BoxCollider subscribe to clicks, which open the
                // card browser through OnCardClick.
                var collider = card.GetComponent<BoxCollider>();
                if (collider!=null)
                {
                    card.clickHandler+=OnCardClick;
                 
                }
                posX += dX;
            }
        }
        if (vo1.extra != null)
        {
            foreach (RewardItemVO vo in vo1.extra)
            {
                num++;
                if (num % COL == 0)
                {
                    posX = startX;
                    posY = posY - dY;
                }
                var item = GameObject.Instantiate(item_Prefab) as ItemObj;     
                item.transform.parent = rewardCon.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(posX + itemCenterOffsetX, posY + itemCenterOffsetY, item_ZIndex-1);
                item.SetContent(vo);
                posX += dX;
            }
        }

        // After the loops posY is the top of the last row; one more dY plus 20 gives the bottom
        // edge, whose negation becomes the background's y scale. Example: startY 0, dY 100, two
        // rows: posY goes 100, 0, -100, then -200, then -220, so the scale y is 220.
        posY -= dY;
        posY -= 20;
        var newSize = backGround.transform.localScale;
        newSize.y = -posY;
        backGround.transform.localScale = newSize;
        // The background's own y offset and a further 40 are folded in; the collider is centred at
        // half this value and sized to its magnitude, so it spans from the item's origin down to
        // posY, and the splicer moves to that bottom edge.
        posY += backGround.transform.localPosition.y;
        posY -= 40;
        var panelCollider = this.GetComponent<BoxCollider>();
        if (panelCollider!=null)
        {
            newSize = panelCollider.center;
            newSize.y = posY/2;
            panelCollider.center = newSize;
            newSize = panelCollider.size;
            newSize.y = -posY;
            panelCollider.size = newSize;
        }
        if (go_splicer != null)
        {
            newSize = go_splicer.transform.localPosition;
            newSize.y = posY;
            go_splicer.transform.localPosition = newSize;
        }
    }

    /// <summary>
    /// Might header: shows points and rating name, and makes the gift box button enabled and fully
    /// opaque when bCollected is true, or greyed, at 0.2 alpha, with its collider off otherwise.
    /// </summary>
    void SetHeaderMight(ArenaRewardVO data)
    {
        _showHead("might");
        PrideRo.Utils.SetLabel(lb_might_num,data.points);
        PrideRo.Utils.SetLabel(lb_might_name, data.ratingName);
        // Sprite and label are looked up among the button's children, so btn_giftbox must contain
        // both.
        var img = btn_giftbox.GetComponentInChildren<UISprite>();
        var lb = btn_giftbox.GetComponentInChildren<UILabel>();
        if (data.bCollected)
        {
            PrideRo.Utils.SetLabel(lb_giftbox_tip, DataStr.getString("Arena.deliver"));
            img.spriteName = btn_giftbox.normalSprite;
            img.alpha = 1;
            btn_giftbox.collider.enabled = true;
            lb.color = Color.white;
        }
        else
        {
            PrideRo.Utils.SetLabel(lb_giftbox_tip, DataStr.getString("Arena.moreMight"));
            img.spriteName = btn_giftbox.pressedSprite;
            img.alpha = 0.2f;
            btn_giftbox.collider.enabled = false;
            lb.color = Color.gray;
        }
    }
    void SetHeaderRank(ArenaRewardVO data)
    {
        _showHead("rank");
        // The rank requirement text is formatted from the localized string with lowRank and
        // highRank; go_here marks the tier the player is in.
        string tip = DataStr.getString("Arena.rankReq", data.lowRank, data.highRank);
        PrideRo.Utils.SetLabel(lb_rankTip,tip);
        go_here.SetActive(data.bRankHere);
    }
    /// <summary>
    /// Any tag other than "might" shows the rank header; when both headers exist they are toggled
    /// opposite to each other.
    /// </summary>
    void _showHead(string tag)
    {
        bool bShow;
        bShow = (tag == "might");
        if (go_might != null)
        {
            go_might.SetActive(bShow);
        }
        if (go_rank != null)
        {
            go_rank.SetActive(!bShow);
        }
    }

    /// <summary>
    /// Closes the reward dialog by notification, then opens the inventory through ItemProxy with
    /// argument 2.
    /// </summary>
    public void OnGiftBoxClick()
    {
        ApplicationFacade.Instance.SendNotification("pvp_close_reward_dialog");
        ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        itemProxy.OpenInventory(2);
    }

	/// <summary>
	/// Only clicks whose args carry a DeckItemVO open the card browser; other payloads are ignored.
	/// </summary>
	public void OnCardClick(object sender, SimpleEventArgs args)
	{
		DeckItemVO vo1 = args.data as DeckItemVO;
        if (vo1 != null)
		{
			ApplicationFacade.Instance.SendNotification("showCardBrowser", vo1);
		}
	}
}

/// <summary>
/// One row of a ranking list, showing either a player entry (ArenaRankingVO) or a guild entry
/// (CastleGuildRankVO); it keeps whichever it got so the view click knows what to open.
/// </summary>
[AddComponentMenu("CardGame/PVP/PlayerRankingItem")]
public class PlayerRankingItem : MonoBehaviour
{
	public UILabel l_index;

	public UILabel l_name;

	public UILabel l_point;

	public UISprite icon_index;

	public UIImageButton btn_view;

	public IActionHandler actionHander;

	public UISprite bg;

	public UISprite defaultSpriteIcon;

	public OTA_UITexture dynamicIcon;

	/// <summary>
	/// After SetContent at most one of data and guildData is non-null.
	/// </summary>
	protected ArenaRankingVO data;

    protected CastleGuildRankVO guildData;

    /// <summary>
    /// Both stored records are reset first, so a row reused for another kind of entry does not keep
    /// the old one.
    /// </summary>
    public virtual void SetContent(System.Object _data, string type = "", int scoreItemId = -1)
    {
        this.data = null;
        this.guildData = null;
        // A null entry shows dashes in every label and hides the medal icon, returning before any
        // other field is touched.
        if (_data == null)
        {
            this.l_name.text = "[FFFFFF]-[-]";
            this.l_point.text = "[FFFFFF]-[-]";
            this.l_index.text = "[FFFFFF]-[-]";
            this.icon_index.gameObject.SetActive(false);
            return;
        }
        // Guild entries are copied into a fresh ArenaRankingVO so one display path handles both
        // kinds; any other type leaves that new object with its default fields.
        ArenaRankingVO aRankingVO = new ArenaRankingVO();
        if (_data is ArenaRankingVO)
        {
            this.data = (_data as ArenaRankingVO);
            aRankingVO = (_data as ArenaRankingVO);
        }
        else
        {
            if (_data is CastleGuildRankVO)
            {
                this.guildData = (_data as CastleGuildRankVO);
                aRankingVO.name = this.guildData.guildName;
                aRankingVO.points = this.guildData.points;
                aRankingVO.rank = this.guildData.rank;
            }
        }
        this.l_index.text = "[FFFFFF]" + aRankingVO.rank + "[-]";
        // Ranks of zero or below print as a dash: rank 0 gives "-", rank 5 gives "5".
        if (aRankingVO.rank <= 0)
        {
            this.l_index.text = "[FFFFFF]-[-]";
        }
		PrideRo.Utils.SetLabel(this.l_name, aRankingVO.name);
		PrideRo.Utils.SetLabel(this.l_point, aRankingVO.points);
        // The medal icon appears only for ranks 1 to 3, using the gold, silver and cuprum sprites
        // in that order; other ranks keep the old sprite name but the icon is hidden.
        this.icon_index.gameObject.SetActive(aRankingVO.rank <= 3 && aRankingVO.rank > 0);
        switch (aRankingVO.rank)
        {
            case 1:
                {
                    this.icon_index.spriteName = "battle_icon_medal_gold";
                    break;
                }
            case 2:
                {
                    this.icon_index.spriteName = "battle_icon_medal_silver";
                    break;
                }
            case 3:
                {
                    this.icon_index.spriteName = "battle_icon_medal_cuprum";
                    break;
                }
        }
        // For "cityEvent" rows with a non-negative score item id, the score icon comes from
        // OTA_Helper, and its return value chooses between the dynamic texture and the default
        // sprite.
        if (scoreItemId >= 0 && type == "cityEvent")
        {
            bool flag = OTA_Helper.SetItemTexture(scoreItemId, ref this.dynamicIcon, ref this.defaultSpriteIcon);
            this.dynamicIcon.gameObject.SetActive(flag);
            this.defaultSpriteIcon.gameObject.SetActive(!flag);
        }
    }

    /// <summary>
    /// Player rows open the own profile module when the uid matches the logged-in player, else
    /// request that player's info through PlayerInfoProxy; guild rows open the guild detail module.
    /// </summary>
    protected void onViewClick()
    {
        HDebug.Log("to view other player\n");
        if (this.data != null)
		{
            var playerInfo = PlayerInfoProxy.GetPlayerInfo();
            // The row's uid is converted to a string for comparison with playerInfo.uid.
            if (this.data.uid.ToString() == playerInfo.uid)
            {
                ApplicationFacade.Instance.SendNotification("module_player_info");
            }
            else
            {
                var playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
                playerInfoProxy.GetOtherPlayerInfo(this.data.uid.ToString());
            }
		}
		else if (this.guildData != null)
		{
            ApplicationFacade.Instance.SendNotification("module_guild_detail", this.guildData.guildItem);
        }
    }
}
/// <summary>
/// Ranking dialog with a fixed pool of nMax rows built once in Awake plus a separate row for the
/// player's own entry; setList fills and shows the rows for either an arena list or an alliance
/// leaderboard.
/// </summary>
public class PVPRankingDialog: MonoBehaviour
{
	public IActionHandler actionHandler;
	public GameObject go_list;
	public UIDraggablePanel dragPanel;
	public PlayerRankingItem itemPrefab;
    public bool hasParentDialog = false;
	private List<PlayerRankingItem> itemList = new List<PlayerRankingItem>();
    public GameObject go_myself;
	private PlayerRankingItem myself;
    /// <summary>
    /// Cap on the row pool; longer lists are cut to this many entries.
    /// </summary>
    private int nMax = 120;
    private ArenaRankingListVO avo;
    private CityEventAllianceLeaderBoardVO allianceRank;

	private void Awake()
	{
		// The self row sits under go_myself and has its view button hidden.
		this.myself = (UnityEngine.Object.Instantiate(itemPrefab) as PlayerRankingItem);
		this.myself.transform.parent = this.go_myself.transform;
		this.myself.transform.localPosition = new Vector3(5f, 0f, -1f);
		this.myself.transform.localScale = Vector3.one;
		this.myself.btn_view.gameObject.SetActive(false);
        // Rows are spaced 63 units apart downward; every second row (index 1, 3, and so on) has
        // its background alpha set to 0 to stripe the list.
        for (int i = 0; i < this.nMax; i ++ )
		{
            PlayerRankingItem item = (UnityEngine.Object.Instantiate(this.itemPrefab) as PlayerRankingItem);
            // actionHandler is copied when the rows are created, so a handler assigned after Awake
            // does not reach them.
            item.actionHander = this.actionHandler;
            item.transform.parent = this.go_list.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(4f, (float)(-i * 63), -1f);
            this.itemList.Add(item);
            if((i+1) % 2 == 0)
            {
                item.bg.alpha = 0;
            }
		}
	}

    private void Start()
    {
	
    }

    /// <summary>
    /// A dialog without a parent shows the screen mask and sends false on enable, and undoes both
    /// on disable; when hasParentDialog is set neither happens.
    /// </summary>
    void OnEnable()
    {
        if (!hasParentDialog)
        {
            MainContainer.ShowScreenMask(true);
            ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", false);
        }
    }

    void OnDisable()
    {
        if (!hasParentDialog)
        {
            MainContainer.ShowScreenMask(false);
            ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", true);
        }
    }


    /// <summary>
    /// Always activates the dialog, even for null input, in which case the rows keep their previous
    /// content.
    /// </summary>
    public void setList(System.Object _avo, string type = "")
	{
        base.gameObject.SetActive(true);
        avo = null;
        allianceRank = null;
        if (_avo == null)
        {
            return;
        }
        if(_avo is ArenaRankingListVO)
        {
            this.avo = (_avo as ArenaRankingListVO);
        }
        else if (_avo is CityEventAllianceLeaderBoardVO)
        {
            this.allianceRank = (_avo as CityEventAllianceLeaderBoardVO);
        }

        // If the object is neither list type, totalnum stays 0 and every row is hidden.
        int totalnum = 0;
        if (avo != null)
        {
            totalnum = avo.result.Count;
        }
        if (allianceRank != null && allianceRank.guildresult != null)
        {
            totalnum = allianceRank.guildresult.Count;
        }
        // Example: 150 entries gives num 120, so rows 0 to 119 show entries 0 to 119 and the rest
        // are dropped; 10 entries fill rows 0 to 9 and hide the others.
        int num = Mathf.Min(totalnum, this.nMax);
        // Alliance lists pass score item id 0; only arena lists supply their own scoreId.
        int scoreItemId = 0;
        if (avo != null)
        {
            scoreItemId = avo.scoreId;
        }
        for (int i = 0; i < this.nMax; i ++ )
		{
            if (i < num)
            {
                if (avo != null)
                {
                    this.itemList[i].SetContent(avo.result[i], type, scoreItemId);
                }
                else if (allianceRank != null)
                {
                    this.itemList[i].SetContent(allianceRank.guildresult[i], type, scoreItemId);
                }
            }
            // Striping is reapplied here so alternate rows stay transparent on every fill.
            if ((i + 1) % 2 == 0)
            {
                this.itemList[i].bg.alpha = 0;
            }
            itemList[i].gameObject.SetActive(i < num);
		}
		// The self row uses avo.self for arena lists or selfRank for alliance lists; if neither
		// list is set it keeps its prior content.
		if (avo != null)
		{
			this.myself.SetContent(avo.self, type, scoreItemId);
		}
		else if (allianceRank != null)
		{
			this.myself.SetContent(allianceRank.selfRank, type, scoreItemId);
		}
		// The scroll position is reset so each new list starts from the beginning.
		this.dragPanel.ResetPosition();
	}

	public void onCloseClick()
	{
		base.gameObject.SetActive(false);
	}
}

/// <summary>
/// Mediator for the battle result screen: loading notifications store the result, push the module
/// and show the view in the matching mode, and the OK notification decides how to leave based on
/// the mode the view was shown in.
/// </summary>
public class PVPResultMediator : GameModuleMediator
{
    public new const string NAME = "pvp_results_mediator";

    PVPResultViewNew theView;
    private PVPResultVO mData;
    private CastleSiegeEncounterBattleVO cData;

    public PVPResultMediator(PVPResultViewNew view) : base(NAME, view)
    {
        theView = view;
		// The mediator registers itself as the view's action handler, so the dummy item close
		// action comes back to handleAction.
		theView.actionHandler = this;
	}

    public override string GetModuleName()
    {
        return "module_pvp_result";
    }

    /// <summary>
    /// Adds to the base interests the result-loaded notifications for the arena and three castle
    /// encounter kinds, plus the OK and close notifications.
    /// </summary>
    public override System.Collections.Generic.IList<string> ListNotificationInterests ()
    {
        var ret = base.ListNotificationInterests ();
        ret.Add("pvp_battle_result_loaded");
        ret.Add("menu_option_pvp_result_ok");
        ret.Add("castle_siege_encounter_battle_result_loaded");
        ret.Add("castle_siege_encounter_battle_npc_result_loaded");
        ret.Add("castle_siege_encounter_battle_garrison_result_loaded");
        ret.Add("notification_close_pvp_result");
        return ret;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        System.Object  data = notification.Body;

        switch (notification.Name)
        {
            case "notification_close_pvp_result":
                this.Pop();
                break;
            
            case "pvp_battle_result_loaded":
                // The module is pushed before the content check; a result without thirdResult is
                // popped right away, so nothing is shown.
                mData = data as PVPResultVO;
                Push(false, true);

                if (mData != null && mData.thirdResult != null)
                {
                    theView.ShowContent(mData, PVPMode.PVP_ARENA);
                }
                else
                {
                    Pop();
                }
                break;

            case "castle_siege_encounter_battle_result_loaded":
                // cData keeps the castle-typed record for the notifications sent on OK, while
                // mData holds the same object as PVPResultVO for the view.
                this.cData = data as CastleSiegeEncounterBattleVO;
                this.mData = cData;

                Push(false, true);
                
                if (mData != null && mData.thirdResult != null)
                {
                    theView.ShowCastleSiegeResuleContent(mData, PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER);
                }
                else
                {
                    Pop();
                }
                
                break;

            case "castle_siege_encounter_battle_npc_result_loaded":
                this.cData = data as CastleSiegeEncounterBattleVO;
                this.mData = cData;

                Push(false, true);
                
                if (mData != null && mData.thirdResult != null)
                {
                    theView.ShowCastleSiegeResuleContent(mData, PVPMode.PVP_CASTLE_NPC_ENCOUNTER);
                }
                else
                {
                    Pop();
                }
                
                break;

            case "castle_siege_encounter_battle_garrison_result_loaded":
                this.cData = data as CastleSiegeEncounterBattleVO;
                this.mData = cData;

                Push(false, true);
                
                if (mData != null && mData.thirdResult != null)
                {
                    theView.ShowCastleSiegeResuleContent(mData, PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER);
                }
                else
                {
                    Pop();
                }
                
                break;
            
            // OK in arena mode closes when there are no special items or fewer than 1 point;
            // otherwise the side bar is hidden and the special item reward is shown, which later
            // pops through AC_CLOSE_DUMMY_ITEM.
            case "menu_option_pvp_result_ok":
                if (theView.pvpMode == PVPMode.PVP_ARENA)
                {
                    if(mData.specialItems == null || mData.specialItems.points <1)
                    {
                        this.Pop();
                    }
                    else
                    {
                        
                        MainContainer.HideSideBar(true);
						this.theView.SetDummyItems(mData);
                    }
                }
                else if (theView.pvpMode == PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER)
                {
                    // Marching encounter: focuses the map, reports the encounter response and
                    // schedules a pop one second later through JumpPage; the NPC and garrison
                    // branches only forward cData and do not pop here.
                    MainContainer._instance.MapFocusIn();
                    SendNotification("notification_encounter_battle_response", this.cData);
                    this.theView.JumpPage();
                }
                else if (theView.pvpMode == PVPMode.PVP_CASTLE_NPC_ENCOUNTER)
                {
                    SendNotification("module_castle_npc_battle_result", this.cData);
                }
                else if (theView.pvpMode == PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER)
                {
                    SendNotification("module_castle_garrison_battle_result", this.cData);
                }
                break;
        }
    }

	/// <summary>
	/// Each time the module becomes active the deck background is set and any special item panel
	/// left from before is hidden.
	/// </summary>
	public override void OnModuleSwitchedIn ()
	{
		base.OnModuleSwitchedIn ();
        MainContainer.SetBackground ("Bg/bg_deck");
		theView.HideDummyItems();
    }
    /// <summary>
    /// The only handled action is AC_CLOSE_DUMMY_ITEM, sent by the view's item click, its auto-hide
    /// timer and its delayed pop; it pops the module.
    /// </summary>
    public override void handleAction(String action, System.Object data, System.Object sender)
    {
        switch (action)
        {
            case PVPResultViewNew.AC_CLOSE_DUMMY_ITEM:
                this.Pop();
                break;
        }
    }
}

/// <summary>
/// Result view with a pool of four PvpResultItem rows created on first show; rows beyond showNum
/// are hidden and the entry at index showNum supplies the total shown in lb_totalMight.
/// </summary>
public class PVPResultViewNew : MonoBehaviour
{
    public PvpResultItem itemPrefab;
    private PVPResultVO data;
    private List<PvpResultItem> mList;
    public UILabel lb_totalMight;
    public UITexture ut_dummyItem;
    public UILabel  lb_dummyItem;
    public GameObject go_dummyItem;

    public GameObject itemRoot;
    public TweenColor aniDummy;
    public IActionHandler actionHandler;

    public UILabel lb_title;
    public UILabel lb_total;
    public UISprite sp_PVPP;
    public UILabel lb_PVPP;

    public PVPMode pvpMode = PVPMode.PVP_ARENA;

    public const string AC_CLOSE_DUMMY_ITEM = "ac_close_dummy_item";
    private void Awake()
    {

    }

    /// <summary>
    /// The special item texture is unloaded whenever the view is disabled.
    /// </summary>
    void OnDisable() {
        TextureHelper.UnloadTexture(this.ut_dummyItem);
    }

    public void ShowContent(PVPResultVO vo, PVPMode mode = PVPMode.PVP_ARENA)
    {
        this.pvpMode = mode;
        this.data = vo;
        // max is the pool size; in arena mode showNum is thirdResult.Length - 1, so the last entry
        // is the total: length 4 shows three rows and uses index 3 as the total. Other modes show
        // two rows and use index 2.
        int max = 4;
        int showNum = (mode == PVPMode.PVP_ARENA) ? vo.thirdResult.Length - 1: 2;
        if (vo == null)
        {
            return;
        }
        if(this.pvpMode == PVPMode.PVP_ARENA)
        {
            sp_PVPP.spriteName = "common_might";
            sp_PVPP.MakePixelPerfect();
        }
        // Rows are built once; whichever show method runs first sets their creation spacing (100
        // here, 120 in the castle version), and each show call moves the visible rows to its own
        // spacing.
        if (this.mList == null)
        {
            this.mList = new List<PvpResultItem>();
            for (int i = 0; i < max; i++)
            {

                var item = GameObject.Instantiate(itemPrefab) as PvpResultItem;
				item.transform.parent = itemRoot.transform;
				item.transform.localPosition = new Vector3(0, -i * 100, -1);
				item.transform.localScale = Vector3.one;
				this.mList.Add(item);
            }
        }
        for (int i = 0; i < max; i++)
        {
            if (i < showNum)
            {
                // Each row is told whether the winner field equals "self".
                this.mList[i].SetContent(vo.thirdResult[i], vo.winner == "self", mode);
                this.mList[i].gameObject.SetActive(true);
                this.mList[i].transform.localPosition = new Vector3(0, -i * 100, -1);
            }
            else
            {
                this.mList[i].gameObject.SetActive(false);
            }
        }
		PrideRo.Utils.SetLabel(lb_totalMight,vo.thirdResult[showNum].point);
    }

    /// <summary>
    /// Castle encounter version: retitles the screen with castle strings, hides the PVPP label,
    /// swaps the point sprite, and always shows two rows with index 2 as the total.
    /// </summary>
    public void ShowCastleSiegeResuleContent(PVPResultVO vo, PVPMode mode = PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER)
    {
        this.pvpMode = mode;
        int max = 4;
        int showNum = 2;
        if (vo == null)
        {
            return;
        }

        PrideRo.Utils.SetLabel(this.lb_title, DataStr.getString("castle.fight.title"));
        PrideRo.Utils.SetLabel(this.lb_total, DataStr.getString("castle.term.totalPvpp"));
        this.lb_PVPP.gameObject.SetActive(false);
        this.sp_PVPP.spriteName = "castle_pvp_point";
        this.sp_PVPP.MakePixelPerfect();
        if (this.mList == null)
        {
            this.mList = new List<PvpResultItem>();
            for (int i = 0; i < max; i++)
            {

                var item = GameObject.Instantiate(itemPrefab) as PvpResultItem;
                item.transform.parent = itemRoot.transform;
                item.transform.localPosition = new Vector3(0, -i * 120, -1);
                item.transform.localScale = Vector3.one;
                this.mList.Add(item);
            }
        }
        for (int i = 0; i < max; i++)
        {
            if (i < showNum)
            {
                this.mList[i].SetContent(vo.thirdResult[i], vo.winner == "self", mode);
                this.mList[i].gameObject.SetActive(true);
                this.mList[i].transform.localPosition = new Vector3(0, -i * 120, -1);
            }
            else
            {
                this.mList[i].gameObject.SetActive(false);
            }
        }
        PrideRo.Utils.SetLabel(lb_totalMight, vo.thirdResult[showNum].point);
    }

	/// <summary>
	/// Shows the special item panel: the texture, and text localized by item id with the point
	/// count, are set but kept hidden while the colour tween restarts; AutoHideDummy then reveals
	/// them and later closes.
	/// </summary>
	public void SetDummyItems(PVPResultVO data)
	{
		if(data.specialItems != null)
		{
			go_dummyItem.SetActive(true);
			int itemId = data.specialItems.itemId;
			TextureHelper.SetTexture(this.ut_dummyItem, TextureManager.Instance.GetItem(itemId.ToString()));
			PrideRo.Utils.SetLabel(this.lb_dummyItem, DataStr.getString("dummyitem.received."+itemId, data.specialItems.points));
            
			ut_dummyItem.gameObject.SetActive(false);
			lb_dummyItem.gameObject.SetActive(false);

			aniDummy.ResetToBegin();
			aniDummy.Play(true);
			StartCoroutine(AutoHideDummy());
		}
	}

	/// <summary>
	/// Reveals the icon and text after 0.5 seconds, then after 2 more seconds sends the close
	/// action if the view is still active, so the display lasts about 2.5 seconds unless clicked
	/// first.
	/// </summary>
	public IEnumerator AutoHideDummy()
	{
        yield return new WaitForSeconds(0.5f);
        ut_dummyItem.gameObject.SetActive(true);
		lb_dummyItem.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2);
		if(gameObject.activeSelf)
			OnDummyItemClick();
	}
	
	public void HideDummyItems()
	{
		go_dummyItem.SetActive(false);
	}

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    public void OnDummyItemClick()
    {
        actionHandler.handleAction(AC_CLOSE_DUMMY_ITEM, null, this);
    }

    /// <summary>
    /// Delays the close action by one second through Invoke on DelayPop, which sends the same
    /// action as a special item click.
    /// </summary>
    public void JumpPage() 
    {
        Invoke("DelayPop", 1.0f);
    }

    private void DelayPop()
    {
        actionHandler.handleAction(AC_CLOSE_DUMMY_ITEM, null, this);
    }
}
/// <summary>
/// RankTabButton adds label and sprite references to UICheckbox with no behaviour of its own.
/// </summary>
public class RankTabButton : UICheckbox {
    public UILabel label;
    public UISprite sp_bg;
    public UISprite sp_selected;
};
/// <summary>
/// Checkbox that raises SelectHandler whenever OnActivate is called, for both on and off, passing
/// null event args.
/// </summary>
public class ToggleButton : UICheckbox
{
	public event EventHandler<SimpleEventArgs> SelectHandler;

	public UILabel l_title;

	public string titleText
	{
		get
		{
			return this.l_title.text;
		}
		set
		{
			this.l_title.text = value;
		}
	}

	/// <summary>
	/// Backing store for buttonId, holding only what is assigned to it.
	/// </summary>
	protected int _bid;

	public int buttonId
	{
		get
		{
			return this._bid;
		}
		set
		{
			this._bid = value;
		}
	}

	/// <summary>
	/// The on flag is not passed on; the event carries only the sender.
	/// </summary>
	public void OnActivate(bool on)
	{
		if (this.SelectHandler != null)
		{
			this.SelectHandler(this, null);
		}
	}

	public void MarkAsSelect()
	{
		base.isChecked = true;
	}
}
/// <summary>
/// Groups action-name strings (AC_ prefix) and result-key strings (TP_RESULT_ prefix) as shared
/// constants.
/// </summary>
public class PVPConstants {
    public const string AC_ENTER = "ac_enter";
    public const string AC_VIEW_REWARD = "ac_view_reward";
    public const string AC_GET_RANK = "ac_get_rank";
    public const string AC_RULE = "ac_rule";
    public const string AC_BATTLE = "ac_battle";
    public const string AC_VIEW_PLAYER = "ac_view_player";
    public const string AC_REFRESH = "ac_refresh_player";
    public const string AC_USE_ITEM_1DAY = "ac_use_item_1day";
    public const string  AC_POP_CLOSED= "ac_pop_closed";
    public const string AC_POP_SHOWED = "ac_pop_showd";
    public const string AC_RESULT_CLOSE = "ac_result_close";


    public const string  TP_RESULT_BASE = "basePoint";
    public const string TP_RESULT_DOMINATION = "dominationPoints";
    public const string TP_RESULT_BONUS = "bonus";
    public const string TP_RESULT_WIN_STREAK = "winStreakBonus";
    public const string TP_RESULT_CHAIN = "chainBonus";
    public const string TP_RESULT_FAIL = "failPoint";
    public const string TP_RESULT_TOTAL = "totalPoints";


    public const string TP_RESULT_MIGHT_POOL = "mightPool";
}
