/*
 * Root behaviour of MainScene. It holds one view per module (InitViewCommand hands each to its
 * mediator) and the screen-wide parts every module shares: background, screen mask, connecting
 * overlay, touch blocker, AP/BP gauge, hint line and toasts. Start hands the container to
 * ApplicationFacade.RunMainScene; from then on MainMediator is the actionHandler and gets a
 * second tick, pause, resume and quit. The statics let any module reach the shared parts; the
 * side-bar ones go to ToolBarPanelMediator as notifications. While LoadingScene is up,
 * setLoadPercent drives its bar; at 101 it finishes, and once it has gone (loadingCleared) the
 * start-up goes on with "pre_loading_finished".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class MainContainer : MonoBehaviour
{
	/// <summary>
	/// Seconds a request may wait for its answer before the player is asked to retry.
	/// </summary>
	public const float CONNECT_TIMEOUT = 30f;
	public const float HINT_TIME = 3f;

	public static MainContainer _instance;
	public static LoadingScene loadingScene;
	/// <summary>
	/// While set (during loading) requests run without the connecting overlay.
	/// </summary>
	public static bool ignoreConnecting;
	/// <summary>
	/// The background asked for last; a downloaded background that arrives later than another
	/// request is dropped by OTA_UITexture.
	/// </summary>
	public static string lastBGPath = string.Empty;
	public static readonly TargetPlatform BuildTargetPlatform = new TargetPlatform();

	public IActionHandler actionHandler;

	public Camera rootCamera;
	public UIPanel RootPanel;
	public OTA_UITexture background;
	public UISprite screenMask;
	public GameObject connecting;
	public GameObject touchBlocker;
	public ABP2 apBp;
	public UILabel hintLabel;
	public GoogleQuestToast toastPrefab;
	public TierGachaRewardDialog cityEventRewardDialog;
	// Scene objects the code reaches through their statics.
	public AniBackground aniBackground;
	public KbUICursor uiCursor;
	// KPay's observer: it registers itself with KPayMgr on enable.
	public StoreKitListener storeKitListener;

	public HomePanelView homePanel;
	public GachaPanelView gachaPanel;
	public PVPResultViewNew pvpResultView;
	public QuestPanelView questPanel;
	public QuestingView questingPanel;
	public GachaSummary gachaSummary;
	public BossListPanelView bossListPanel;
	public DeckManagerPanelView deckManagerPanel;
	public ToolBarPanelView toolBarPanel;
	public EnhanceView EnhanceViewObj;
	public GalleryView GallaryViewObj;
	public CollectionPanelView CollectionPanelViewObj;
	public BoxGachaDialog boxGachaCardView;
	public ShopView shopPanel;
	public SettingView settingView;
	public PaymentPanelView paymentPanel;
	public BossFightingPanelView bossFightingPanel;
	public CardBrowser cardBrowserPanel;
	public DeckEditPanelView deckEditPanel;
	public NewDeckEditPanelView newDeckEditPanelView;
	public CardMergeResultView cardMergeResultPanel;
	public GetNewCardView getNewCardPanel;
	public CardADPage cardADPanel;
	public GachaAniView gachaAniPanel;
	public FTEContextView ftePanel;
	public FactionView factionPanel;
	public FactionDescView factionDescPanel;
	public StoryBoardView storyBoardPanel;
	public UseItemPromptView useItemPromptPanel;
	public ConfirmationDialogBase confirmDialogPanel;
	public PlayerInfoView playerInfoPanel;
	public SingleInputView singleInputPanel;
	public CardDetailView cardDetailPanel;
	public LevelUpAnimView levelUpAnimPanel;
	public PointDispatchView pointDispatchPanel;
	public PointDispatchView pointDispatchPopUpPanel;
	public GiftBoxView giftBoxPanel;
	public PvEResult pvEResultPanel;
	public ItemBrowser itemBrowserView;
	public KBChatPanel chatPanel;
	public EvolveSellView evolveSellView;
	public SellCardView sellCardView;
	public CardEvolveView CardEvolveView;
	public CardFoilView CardFoilView;
	public EvolveHomeView evolveHomeView;
	public EvolveResultView evolveResultView;
	public EvolveResultView foilResultView;
	public PlayerFightingPanelView playerFightingPanel;
	public BeginnerOfferView beginnerView;
	public UpgradeCardAnimView upgradeCardAnimPanel;
	public VersusAnimView versusAnimPanel;
	public OTADownloadingView otaDownloadingPanel;
	public ArenaLobby arenaLobby;
	public SmallArenaView smallArenaView;
	public KIDView kidView;
	public SettingSignUpView settingSignUpView;
	public KIDReLogin kidRelogin;
	public HelpView helpView;
	public SettingLangView settingLangView;
	public AppIRaterView appIRaterView;
	public CardFoilFTEView cardFoilFTEView;
	public LoginRewardView loginRewardView;
	public EventCenterPanel eventCenterView;
	public UserBanDialogView userBanDialog;
	public MiniGameView miniGameView;
	public InboxPanelView inboxPanelView;
	public ComposeMailView composeMailView;
	public ReadMailView readMailView;
	public ReadAttachMentView readAttachMent;
	public GuildGateView guildGateView;
	public GuildJoinView guildJoinView;
	public GuildCreateView guildCreateView;
	public GuildMainView guildMainView;
	public GuildEditCrestView guildEditCrestView;
	public GuildBossView guildBossView;
	public GuildBossResultView guildBossResultView;
	public GuildChestGiftView chestGiftView;
	public CommonInfoView commonInfoView;
	public CastleWorldMapView castleWorldMapView;
	public CastleMarchingView castleMarchingView;
	public CastleEnterStateView castleEnterStateView;
	public CastleBossView castleBossView;
	public CastleSelectDifficultView castleSelectDifficultView;
	public AchievementView1 achievementView;
	public DailyQuestView dailyQuestView;
	public CastleStoryView CastleStoryViewObj;
	public OfferToolView OfferToolViewObj;
	public BuyMultiItemView buyMultiItemPanel;
	public FriendRewardsView FriendRewardsViewObj;
	public FriendRewardsIntroduceView FriendRewardsIntroduceViewObj;
	public InventoryView InventoryViewObj;
	public InventoryGlobalView InventoryGlobalViewObj;
	public SubscriptionRewardView SubscriptionRewardViewObj;
	public InterstitialAdsView InterstitialAdsViewObj;
	public AchievementDetailView achievementDetailView;
	public DailyQuestRewardDetailView dailyQuestRewardDetailView;
	public ToasterView toasterView;
	public GuildDetailInfo guildDetailPanel;

	private bool touchDisabled;
	private List<ConfirmationVO.ConfirmCallback> pendingRequests = new List<ConfirmationVO.ConfirmCallback>();
	private bool connectingShown;
	private bool waitingRetry;

	void Awake()
	{
		_instance = this;
		// The shared overlays and templates start hidden; modules show them when needed.
		foreach (GameObject go in new GameObject[] { cityEventRewardDialog.gameObject, screenMask.gameObject, connecting, touchBlocker, hintLabel.gameObject, toastPrefab.gameObject })
			go.SetActive(false);
		// So do the views, from homePanel on: each mediator shows its own. The tool bar stays, as
		// nothing shows it.
		bool view = false;
		foreach (System.Reflection.FieldInfo f in typeof(MainContainer).GetFields())
		{
			view |= f.Name == "homePanel";
			Component c = f.GetValue(this) as Component;
			if (view && c != null && c != toolBarPanel)
				c.gameObject.SetActive(false);
		}
		// The card upgrade views as the scene had them: one slot for the base card, six for the materials to enhance, one
		// to evolve and none to foil; each makes its card picker from its prefab, laid out as the deck editor's, and so
		// does the sell view its card page. The foil view's mockingjay tip starts hidden, and its result shows no second
		// source card.
		EnhanceViewObj.BaseCard.maxColumns = CardEvolveView.BaseCard.maxColumns = CardFoilView.BaseCard.maxColumns = 1;
		EnhanceViewObj.SacrificesList.maxColumns = 6;
		CardEvolveView.SacrificeCard.maxColumns = 1;
		Destroy(CardFoilView.SacrificeCard.gameObject);
		CardFoilView.SacrificeCard = null;
		PickerFromPrefab(ref EnhanceViewObj.picker, EnhanceViewObj.CardPickerPrefab);
		PickerFromPrefab(ref CardEvolveView.picker, CardEvolveView.CardPickerPrefab);
		PickerFromPrefab(ref CardFoilView.picker, CardFoilView.CardPickerPrefab);
		// The city event's rank rewards list reward items, as the scene's dialog prefab had them.
		CityEventRewardDialog rankRewards = questPanel.cityEventDetails.CityEventRewardDialogPrefab;
		GameObject rewardItem = rankRewards.itemPrefab.gameObject;
		DestroyImmediate(rankRewards.itemPrefab);
		rankRewards.itemPrefab = rewardItem.AddComponent<PVPRewardItem>();
		// So does the result of an ended city event.
		GameObject resultItem = questPanel.resultDialog.itemPrefab.gameObject;
		DestroyImmediate(questPanel.resultDialog.itemPrefab);
		questPanel.resultDialog.itemPrefab = resultItem.AddComponent<PVPRewardItem>();
		// Its tabs, as the scene had them: one group, each showing its page through its button message, the solo
		// rewards' checked from the start; its close button closes it.
		CityEventResultDialogNew result = questPanel.resultDialog;
		ToggleButton[] resultTabs = { result.soloRewardBtn, result.soloRankBtn, result.allianceRewardbtn, result.allianceRankBtn };
		string[] resultPages = { "OnClickMight", "OnClickRank", "OnClickMightAlliance", "OnClickRankAlliance" };
		for (int i = 0; i < resultTabs.Length; i++)
		{
			resultTabs[i].radioButtonRoot = result.transform;
			PrideRo.Utils.BindButtonClickEvent(resultTabs[i].gameObject, resultPages[i], result.gameObject);
		}
		result.soloRewardBtn.startsChecked = true;
		PrideRo.Utils.BindButtonClickEvent(result.closeBtn.gameObject, "onCloseClick", result.gameObject);
		// The box gacha's card page shows a box's cards in one row, as the scene had it; its cards (taken from the game
		// data) have no EXP slider.
		boxGachaCardView.boxGachaCardPagePrefab.row = 1;
		boxGachaCardView.boxGachaCardPagePrefab.coloumn = 4;
		DestroyImmediate(boxGachaCardView.boxGachaCardPagePrefab.pageItemPrefab.card.slider_exp.gameObject);
		// Its summon button shows two costs, each an icon and an amount, as the scene had it.
		GachaSummonButton boxSummon = boxGachaCardView.btnSummon;
		boxSummon.costIcon = new UISprite[] { NGUITools.AddWidget<UISprite>(boxSummon.gameObject), NGUITools.AddWidget<UISprite>(boxSummon.gameObject) };
		boxSummon.costAmount = new UILabel[] { NGUITools.AddWidget<UILabel>(boxSummon.gameObject), NGUITools.AddWidget<UILabel>(boxSummon.gameObject) };
		sellCardView.cardPagePrefab.row = 2;
		sellCardView.cardPagePrefab.coloumn = 4;
		CardFoilView.tipContainer.gameObject.SetActive(false);
		Destroy(foilResultView.citem2.gameObject);
		foilResultView.citem2 = null;
		// The foil view's tutorial page is the foil tutorial's view, whose cards (taken from the game data) have no EXP
		// slider.
		Destroy(CardFoilView.foilFTEPage.gameObject);
		CardFoilView.foilFTEPage = cardFoilFTEView;
		DestroyImmediate(cardFoilFTEView.cardPrefab.slider_exp.gameObject);
		DestroyImmediate(cardFoilFTEView.bigcardPrefab.slider_exp.gameObject);
		// The sell button sells, and the upgrade home's entries open their screens, as the scene's button messages had them.
		PrideRo.Utils.BindButtonClickEvent(sellCardView.button_sell.gameObject, "HandleSell", sellCardView.gameObject);
		foreach (EvolveEnterItem entry in new EvolveEnterItem[] { evolveHomeView.item_enhance, evolveHomeView.item_evolve, evolveHomeView.item_sell })
			PrideRo.Utils.BindButtonClickEvent(entry.gameObject, "onClick", entry.gameObject);
		// The top bars as the scene's prefab had them: a status component for each value, with its setter.
		string[] setters = { "SetGold", "SetCardNum", "SetCenterTitle", "SetFriendPoints", "SetInventoryStackNum" };
		foreach (TopStatusBar bar in new TopStatusBar[] { EnhanceViewObj.TopBarPrefab, CardEvolveView.TopBarPrefab, CardFoilView.TopBarPrefab, sellCardView.topStatusBarPrefab,
			InventoryViewObj.TopBarPrefab, InventoryGlobalViewObj.TopBarPrefab, dailyQuestView.TopBarPrefab, GallaryViewObj.TopBarPrefab, boxGachaCardView.TopBarPrefab })
		{
			bar.StatusComponents = new TopStatusBarComponent[setters.Length];
			for (int i = 0; i < setters.Length; i++)
			{
				bar.StatusComponents[i] = NGUITools.AddChild(bar.gameObject).AddComponent<TopStatusBarComponent>();
				bar.StatusComponents[i].name = ((EStatusComponentID)i).ToString();
				bar.StatusComponents[i].ID = (EStatusComponentID)i;
				bar.StatusComponents[i].SetterFunctionName = setters[i];
			}
		}
		// As the scene's button messages do, the home screen's button chain opens the inbox and the gift box
		// (the chain holds no field for its gift box button: a blank one stands in).
		HomeButtonChain chain = homePanel.homeButtonChain;
		UIEventListener.Get(chain.TipsView.btn_inbox.gameObject).onClick = delegate { chain.OnInboxButtonClick(); };
		GameObject giftBoxButton = NGUITools.AddChild(chain.gameObject);
		giftBoxButton.name = "giftBoxButton";
		UIEventListener.Get(giftBoxButton).onClick = delegate { chain.OnGiftBoxButtonClick(); };
		// The new-card view's tweens hand their ends back to it, as the scene wired them.
		getNewCardPanel.box.eventReceiver = getNewCardPanel.cardRotate.eventReceiver = getNewCardPanel.gameObject;
		getNewCardPanel.box.callWhenFinished = "OnLight";
		getNewCardPanel.cardRotate.callWhenFinished = "OnCardSpinEnd";
		// The tool bar's buy-more button behaves as the scene had it.
		toolBarPanel.btnBuyMore.AddComponent<BuyMoreView>();
		// The chat panel's room tabs, wired as the scene had them: one checked at a time, the
		// global one telling the panel which room shows.
		ToggleButton globalTab = chatPanel.btnGlobal.GetComponent<ToggleButton>();
		globalTab.radioButtonRoot = chatPanel.btnTabAlliance.GetComponent<ToggleButton>().radioButtonRoot = chatPanel.transform;
		globalTab.eventReceiver = chatPanel.gameObject;
		globalTab.functionName = "OnChatTabChange";
		// As the scene's button message does, a tap on the home screen's lead avatar opens the player's info.
		UIEventListener.Get(homePanel.LeadAvatar.gameObject).onClick = delegate { homePanel.OnLeadAvatarClick(); };
		// As in the scene, a tool bar button's clicks (the escape key's too) reach its template.
		toolBarPanel.template.button.gameObject.AddComponent<UIForwardEvents>().target = toolBarPanel.template.gameObject;
		// The deck editor as the scene had it: its slide hands its end back to it, its card page lays the cards
		// out in two rows of four, the squad editor's storage is the view's, and its squad tabs are one a squad.
		TweenPosition deckEditSlide = newDeckEditPanelView.gameObject.AddComponent<TweenPosition>();
		deckEditSlide.eventReceiver = newDeckEditPanelView.gameObject;
		deckEditSlide.callWhenFinished = "OnAniEnd";
		newDeckEditPanelView.cardPage.row = 2;
		newDeckEditPanelView.cardPage.coloumn = 4;
		Destroy(newDeckEditPanelView.storage.gameObject);
		newDeckEditPanelView.storage = newDeckEditPanelView.editor.storage;
		// The gallery's card picker is a gallery card page of the same layout, as the scene had it.
		UICardPage picker = GallaryViewObj.picker;
		foreach (Transform child in picker.transform)
			DestroyImmediate(child.gameObject);
		DestroyImmediate(picker);
		GallaryViewObj.picker = picker.gameObject.GetComponent<GallaryCardPage>();
		GallaryViewObj.picker.row = 2;
		GallaryViewObj.picker.coloumn = 4;
		// Its cards have no EXP slider (cards the player has not collected carry no EXP), nor has a collection's reward card.
		DestroyImmediate(GallaryViewObj.picker.pageItemPrefab.card.slider_exp.gameObject);
		DestroyImmediate(CollectionPanelViewObj.rewardCard.slider_exp.gameObject);
		DeckCheckBox[] tabs = newDeckEditPanelView.tabGameObject;
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].index = i;
			tabs[i].gameObject.SetActive(i < DeckProxy.nSquad);
		}
		// The guild main view's tabs, as the scene had them: one group (buttonGrp), each telling the
		// view its page, the main page's checked from the start.
		UICheckbox[] guildTabs = { guildMainView.mainBtn, guildMainView.membersBtn, guildMainView.leaderBtn, guildMainView.optionsBtn, guildMainView.giftBtn };
		string[] guildPages = { "OnMainPageClicked", "OnMembersPageClicked", "OnLeaderboardPageClicked", "OnOptionsPageClicked", "OnGiftPageClicked" };
		for (int i = 0; i < guildTabs.Length; i++)
		{
			guildTabs[i].transform.parent = guildTabs[i].radioButtonRoot = guildMainView.buttonGrp.transform;
			guildTabs[i].eventReceiver = guildMainView.gameObject;
			guildTabs[i].functionName = guildPages[i];
		}
		guildMainView.mainBtn.startsChecked = true;
		// The join rule's three boxes on the create screen and the options page, as the scene had them: one group, each
		// telling its JoinTypeItem the rule checked; the create screen's first checked from the start.
		foreach (JoinTypeItem joinType in new JoinTypeItem[] { guildCreateView.joinType, guildMainView.optionsPageView.joinTypeItem })
		{
			UICheckbox[] rules = { joinType.check1, joinType.check2, joinType.check3 };
			for (int i = 0; i < rules.Length; i++)
			{
				rules[i].radioButtonRoot = joinType.transform;
				rules[i].eventReceiver = joinType.gameObject;
				rules[i].functionName = "On" + (i + 1) + "Activate";
			}
		}
		guildCreateView.joinType.check1.startsChecked = true;
		// The options page's description is typed into its input, whose label it is.
		guildMainView.optionsPageView.guildDesc.label = guildMainView.optionsPageView.descLabel;
		// As the scene had it, the home screen holds no card reward intro: the tutorial makes it from its prefab.
		Destroy(homePanel.FTECardRewardIntroViewObj.gameObject);
		homePanel.FTECardRewardIntroViewObj = null;
		// The guild main page makes its crest from crestPrefab when it first shows one.
		guildMainView.mainPageView.DestroyCrest();
		// The guild boss list's rows and the guild raid's reward, group and member rows (a group lists its members), as
		// their prefabs had them.
		GuildBossListItem bossRow = questPanel.guildBossListView.bossList.ItemPrefab.AddComponent<GuildBossListItem>();
		PrideRo.Utils.BindButtonClickEvent(bossRow.actionButton.gameObject, "OnClickButton", bossRow.gameObject);
		guildBossView.giftResultList.ItemPrefab.AddComponent<CommonReward>();
		GuildBossResultGroupView groupRow = guildBossResultView.groupList.ItemPrefab.AddComponent<GuildBossResultGroupView>();
		groupRow.memberList = groupRow.gameObject.AddComponent<CommonList>();
		groupRow.memberList.ItemPrefab.AddComponent<GuildBossResultMemberView>();
		// A tap on the raid's stage stats closes them; one on the raid result's roll panel rolls.
		PrideRo.Utils.BindButtonClickEvent(guildBossView.stageStat, "CloseStageStat", guildBossView.gameObject);
		PrideRo.Utils.BindButtonClickEvent(guildBossResultView.rollPanel, "OnRoll", guildBossResultView.gameObject);
		// The guild boss view's reward boxes sit each in a holder of its own, which the view tweens and hides.
		foreach (EXT_UITexture box in guildBossView.giftBox)
		{
			GameObject holder = NGUITools.AddChild(guildBossView.gameObject);
			holder.AddComponent<TweenScale>();
			holder.AddComponent<TweenPosition>();
			box.transform.parent = holder.transform;
		}
		// The crest editor's colour lists tell the editor the colour chosen.
		guildEditCrestView.baseColPopupWnd.CrestViewManager = guildEditCrestView.primaryColPopupWnd.CrestViewManager = guildEditCrestView.gameObject;
		// The questing view's clips call it back at their ends, as the scene had them: the walk's shaking background
		// and the first drop's rise.
		Animation[] clips = { questingPanel.aniBg, questingPanel.itemAnim1 };
		string[] clipEnds = { "OnAniBgEnd", "OnDropItemAnimEnd" };
		for (int i = 0; i < clips.Length; i++)
		{
			clips[i].clip = new AnimationClip();
			clips[i].clip.AddEvent(new AnimationEvent { functionName = clipEnds[i], time = 0.5f });
		}
		// The walk's exp and gold fly to the view's own exp bar and gold, tagged as in the scene.
		questingPanel.expBar.gameObject.tag = "anim_target_exp";
		questingPanel.goldNum.gameObject.tag = "anim_target_gold";
		// The player's side of a boss fight holds three squads, as the scene had them.
		Transform host = bossFightingPanel.host.transform;
		bossFightingPanel.host.armies = new Army[] { host.GetChild(0).GetComponent<Army>(), host.GetChild(1).GetComponent<Army>(), host.GetChild(2).GetComponent<Army>() };
		// The settings' music and sound switches, as the scene had them: an on and an off box in a group of
		// their own, each telling the view of a change.
		UICheckbox[][] switches = { new[] { settingView.musicOn, settingView.musicOff }, new[] { settingView.sfxOn, settingView.sfxOff } };
		string[] switched = { "Music", "Sfx" };
		for (int i = 0; i < switches.Length; i++)
		{
			GameObject group = NGUITools.AddChild(settingView.gameObject);
			group.name = switched[i].ToLower();
			foreach (UICheckbox box in switches[i])
			{
				box.transform.parent = box.radioButtonRoot = group.transform;
				box.functionName = "OnActivate" + switched[i];
			}
		}
		// The settings', sign-up and relogin views' buttons that they hold no field for, as the scene's button
		// messages had them: blank ones, named after the method they call, stand in.
		foreach (string call in new[] { "signUp", "OnTOSClicked", "ClickAchievment" })
			StandInButton(settingView, call);
		StandInButton(settingSignUpView, "OnClickSignup");
		foreach (string call in new[] { "onLogin", "onGuest" })
			StandInButton(kidRelogin, call);
		// The sign-up's close taps settings first, as the scene's settings button responsor on it did (the settings
		// take that tap as the sign-up's end), then closes it.
		GameObject closeSignUp = NGUITools.AddChild(settingSignUpView.gameObject);
		closeSignUp.name = "OnClickClose";
		closeSignUp.AddComponent<SettingButtonResponsor>();
		closeSignUp.AddComponent<UIButtonMessage>().functionName = "OnSettingButtonClick";
		UIButtonMessage close = closeSignUp.AddComponent<UIButtonMessage>();
		close.target = settingSignUpView.gameObject;
		close.functionName = "OnClickClose";
		// The settings' login and Google sign-in buttons as the scene wired them; the label that enables login is
		// the id field's.
		PrideRo.Utils.BindButtonClickEvent(settingView.btn_login.gameObject, "login", settingView.gameObject);
		PrideRo.Utils.BindButtonClickEvent(settingView.goGoogleLogin, "ClickLoginGoogle", settingView.gameObject);
		settingView.kab_label = settingView.inputPrivetorId.label;
		// The settings' forgot-password link, as the scene had it.
		GameObject forgotPwd = NGUITools.AddChild(settingView.gameObject);
		forgotPwd.name = "forgotPwd";
		forgotPwd.AddComponent<ForgotPwdScript>();
		// As the scene's button messages had them: the home screen's event banner opens the event center, its
		// button chain's daily quest, achievement and Facebook buttons theirs; the mini game's buttons close it, keep
		// or dismiss its reward and close its seed dialog; the friend code is typed into the label's input.
		UIEventListener.Get(homePanel.ecBtn.gameObject).onClick = delegate { homePanel.OnEventCenterClick(); };
		UIEventListener.Get(chain.facebookButton.gameObject).onClick = delegate { chain.OnFaceBookLoginButtonClick(); };
		foreach (string call in new[] { "OnDailyQuestButtonClick", "OnAchievementEntranceButtonClick" })
			StandInButton(chain, call);
		foreach (string call in new[] { "OnClose", "OnKeep", "OnDiscard", "OnCloseConfirm" })
			StandInButton(miniGameView, call);
		// The offer tool's buy and close buttons, as the scene's button messages had them.
		foreach (string call in new[] { "onClick", "onClose" })
			StandInButton(OfferToolViewObj, call);
		FriendRewardsViewObj.m_inviterCodeLb.gameObject.AddComponent<UIInput>().label = FriendRewardsViewObj.m_inviterCodeLb;
		// The mini game's seed cost icon sits in a holder of its own, which the view shows or hides.
		miniGameView.otaCostIcon.transform.parent = NGUITools.AddChild(miniGameView.gameObject).transform;
		// The monthly card's and the tasks' go buttons listen for taps, as the scene had them (each item hooks its click to
		// that listener).
		UIEventListener.Get(dailyQuestView.MonthCardItem.jump);
		foreach (DailyQuestTaskItem task in dailyQuestView.TaskItems)
			UIEventListener.Get(task.jump);
		// An achievement's reward cards have no EXP slider (a reward card carries no EXP).
		DestroyImmediate(achievementView.ItemPrefab1.CardPrefab.slider_exp.gameObject);
		// These views were awake in the scene before they hid: their mediators fill them before showing them.
		foreach (Component awake in new Component[] { EnhanceViewObj, sellCardView, upgradeCardAnimPanel, dailyQuestView, playerInfoPanel })
		{
			awake.gameObject.SetActive(true);
			awake.gameObject.SetActive(false);
		}
	}

	static void PickerFromPrefab(ref UICardPage picker, UICardPage prefab)
	{
		Destroy(picker.gameObject);
		picker = null;
		prefab.row = 2;
		prefab.coloumn = 4;
	}

	static void StandInButton(Component view, string call)
	{
		GameObject button = NGUITools.AddChild(view.gameObject);
		button.name = call;
		PrideRo.Utils.BindButtonClickEvent(button, call, view.gameObject);
	}

	void Start()
	{
		ApplicationFacade.Instance.RunMainScene(this);
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
		// The scene goes on a restart (LoadLevel LoadingScene): so do its facade, mediators and proxies.
		ApplicationFacade.Instance.onDestroy();
	}

	void onSecondTick()
	{
		SendAction("ac_second_tick", null);
	}

	void OnApplicationPause(bool pause)
	{
		SendAction("ac_pause", pause);
		if (!pause)
			SendAction("ac_sync_time", null);
	}

	void OnApplicationQuit()
	{
		SendAction("ac_quit_op", null);
	}

	private void SendAction(string action, object data)
	{
		if (actionHandler != null)
			actionHandler.handleAction(action, data, this);
	}

	#region loading

	/// <summary>
	/// Moves LoadingScene's bar to percent; 101 means everything is loaded.
	/// </summary>
	public void setLoadPercent(int percent)
	{
		if (loadingScene == null)
		{
			if (percent > 100)
				loadingCleared();
			return;
		}
		loadingScene.setPercent(percent);
		if (percent > 100)
			loadingScene.finishLoading();
	}

	/// <summary>
	/// LoadingScene calls this when its bar has reached the end and it goes away.
	/// </summary>
	public static void loadingCleared()
	{
		loadingScene = null;
		ignoreConnecting = false;
		// Sent on the container's next frame, so that LoadingScene has gone whatever the start-up does.
		_instance.Invoke("OnLoadingFinished", 0f);
	}

	void OnLoadingFinished()
	{
		ApplicationFacade.Instance.SendNotification("pre_loading_finished");
	}

	#endregion

	#region connecting

	/// <summary>
	/// show: a request starts (retry re-sends it) or, without retry, the overlay is asked for;
	/// answers false while a timed-out request waits for the player's retry. Not show: the request
	/// whose retry this is got its answer; answers false when it had already timed out. Without
	/// retry only the overlay asked for without retry hides; waiting requests wait on.
	/// </summary>
	public static bool ShowConnecting(bool show, ConfirmationVO.ConfirmCallback retry = null, IDictionary<string, string> request = null)
	{
		return _instance == null || _instance.UpdateConnecting(show, retry);
	}

	private bool UpdateConnecting(bool show, ConfirmationVO.ConfirmCallback retry)
	{
		if (show)
		{
			if (waitingRetry)
				return false;
			if (retry != null)
				pendingRequests.Add(retry);
			else
				connectingShown = true;
		}
		else if (retry == null)
		{
			connectingShown = false;
		}
		else if (!pendingRequests.Remove(retry))
		{
			return false;
		}
		RefreshConnecting();
		return true;
	}

	private void RefreshConnecting()
	{
		connecting.SetActive((connectingShown || pendingRequests.Count > 0) && !ignoreConnecting);
		CancelInvoke("OnConnectTimeout");
		if (pendingRequests.Count > 0)
			Invoke("OnConnectTimeout", CONNECT_TIMEOUT);
	}

	void OnConnectTimeout()
	{
		List<ConfirmationVO.ConfirmCallback> retries = new List<ConfirmationVO.ConfirmCallback>(pendingRequests);
		pendingRequests.Clear();
		waitingRetry = true;
		RefreshConnecting();
		ConfirmationVO vo = new ConfirmationVO(DataStr.getLocalString("common.network.retry"), "Error", ConfirmationVO.BUTTON_OK, delegate(bool ok)
		{
			waitingRetry = false;
			foreach (ConfirmationVO.ConfirmCallback retry in retries)
				retry(ok);
		});
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	#endregion

	#region screen mask and touch

	/// <summary>
	/// Shows or hides the dark mask behind a dialog. A click on the mask calls onClick and, with
	/// hideOnClick, hides it; owner puts the mask beside that object, just behind it.
	/// </summary>
	public static void ShowScreenMask(bool show, bool hideOnClick = false, bool fade = false, UIEventListener.VoidDelegate onClick = null, GameObject owner = null, float alpha = 0.6f)
	{
		if (_instance == null)
			return;
		UISprite mask = _instance.screenMask;
		mask.gameObject.SetActive(show);
		if (!show)
			return;
		mask.transform.parent = owner != null ? owner.transform.parent : _instance.transform;
		if (fade)
		{
			TweenAlpha tween = UITweener.Begin<TweenAlpha>(mask.gameObject, 0.3f);
			tween.from = 0f;
			tween.to = alpha;
		}
		else
		{
			mask.alpha = alpha;
		}
		UIEventListener.Get(mask.gameObject).onClick = delegate(GameObject go)
		{
			if (hideOnClick)
				mask.gameObject.SetActive(false);
			if (onClick != null)
				onClick(go);
		};
	}

	/// <summary>
	/// Turns touch off (disable) or on. With time, touch is off for that long first.
	/// </summary>
	public static void DisableTouch(bool disable, float time = 0f)
	{
		if (_instance == null)
			return;
		_instance.CancelInvoke("RestoreTouch");
		_instance.touchDisabled = disable;
		if (time > 0f)
		{
			_instance.EnableTouch(false);
			_instance.Invoke("RestoreTouch", time);
		}
		else
		{
			_instance.RestoreTouch();
		}
	}

	public static void DisableTouchForAWhile(float time = 0.5f)
	{
		DisableTouch(false, time);
	}

	void RestoreTouch()
	{
		EnableTouch(!touchDisabled);
	}

	private void EnableTouch(bool on)
	{
		touchBlocker.SetActive(!on);
		SendAction("ac_touch_enabled", on);
	}

	#endregion

	#region background and camera

	/// <summary>
	/// Shows a background from Resources (e.g. "Bg/bg_deck"); null or empty clears it.
	/// </summary>
	public static void SetBackground(string path)
	{
		if (_instance == null)
			return;
		lastBGPath = path;
		UITexture texture = _instance.background.GetComponent<UITexture>();
		TextureHelper.UnloadTexture(texture);
		if (!string.IsNullOrEmpty(path))
			TextureHelper.SetTexture(texture, TextureManager.Instance.GetTexture(path));
	}

	/// <summary>
	/// Shows a downloaded background (OTA bundle named name).
	/// </summary>
	public static void SetOTABackground(string name, bool needActive = false)
	{
		if (_instance == null)
			return;
		lastBGPath = name;
		_instance.background.SetMainBackgroundRes(name, needActive);
	}

	public static void SetCameraBackGround(Color color)
	{
		if (_instance != null)
			_instance.rootCamera.backgroundColor = color;
	}

	public static void SetCameraClearFlags(CameraClearFlags flags)
	{
		if (_instance != null)
			_instance.rootCamera.clearFlags = flags;
	}

	/// <summary>
	/// The castle map behind the UI shows again: the UI camera stops clearing the screen.
	/// </summary>
	public void MapFocusIn()
	{
		rootCamera.clearFlags = CameraClearFlags.Depth;
	}

	public void MapFocusOut()
	{
		rootCamera.clearFlags = CameraClearFlags.SolidColor;
	}

	#endregion

	#region side bar

	/// <summary>
	/// Hides the side bar, at once when isHide or else sliding down; cb runs when it has slid.
	/// </summary>
	public static void HideSideBar(bool isHide = true, UIEventListener.VoidDelegate cb = null)
	{
		HideSideBarParam param = new HideSideBarParam();
		param.bNow = isHide;
		param.bHideBuyMore = true;
		param.cb = cb;
		ApplicationFacade.Instance.SendNotification("hideSideToolBar", param);
	}

	public static void MoveDownSidebar(UIEventListener.VoidDelegate cb)
	{
		HideSideBar(false, cb);
	}

	/// <summary>
	/// Slides the side bar up with the buttons of the menu named menuName (Resources/Menu).
	/// </summary>
	public static void MoveUpSideBar(string menuName)
	{
		ApplicationFacade.Instance.SendNotification("showSideToolBar", menuName);
	}

	public static void EnableSideButtonByTag(string tag, bool enable)
	{
		ApplicationFacade.Instance.SendNotification("enable_side_bar", new SideButtonActionVO(tag, enable));
	}

	public static void ActiveApBp(bool active)
	{
		if (_instance == null)
			return;
		_instance.apBp.gameObject.SetActive(active);
		if (active)
			_instance.apBp.SetContent();
	}

	#endregion

	#region messages

	/// <summary>
	/// Shows a message the server sent (a string key with its values) on the hint line for a while.
	/// </summary>
	public void ShowHintMsg(ServerTipMsg msg)
	{
		hintLabel.text = DataStr.getString(msg.key, msg.est);
		hintLabel.gameObject.SetActive(true);
		CancelInvoke("HideHint");
		Invoke("HideHint", HINT_TIME);
	}

	void HideHint()
	{
		hintLabel.gameObject.SetActive(false);
	}

	public void ShowGoogleQuestToast(string msg)
	{
		GoogleQuestToast item = Instantiate(toastPrefab) as GoogleQuestToast;
		item.transform.parent = RootPanel.transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
		item.SetContent(msg);
	}

	/// <summary>
	/// Shows the reward of a city-event score grade in front of parent; onClosed runs when the
	/// player closes it.
	/// </summary>
	public static void ShowCityEventScoreReward(QuestRewardNewVO rewards, int score, int itemId, Transform parent, Action onClosed = null)
	{
		if (_instance == null)
			return;
		TierGachaRewardDialog dialog = _instance.cityEventRewardDialog;
		dialog.transform.parent = parent;
		dialog.show(true);
		dialog.setRewards(new QuestRewardNewVO[] { rewards }, score, itemId);
		dialog.closeCallback = onClosed;
	}

	#endregion

	/// <summary>
	/// Where this build keeps its streaming assets (effect bundles shipped with the game).
	/// </summary>
	public class TargetPlatform
	{
		public string GetStreamingPath()
		{
			if (Application.platform == RuntimePlatform.Android)
				return "jar:file://" + Application.dataPath + "!/assets/";
			return "file://" + Application.streamingAssetsPath + "/";
		}
	}
}
