/*
 * Builds the view layer at startup. It takes the MainContainer carried in the notification body
 * and registers PureMVC mediators with the application facade, most of them built on one of the
 * container's panel or view fields. StartupCommand runs it as its second sub-command, after
 * controller setup and before model setup, and passes it the same notification. Registration runs
 * strictly in source order. Two pairs of mediators are alternatives chosen by static flags, so
 * only one mediator of each pair is registered. A few mediators take no container field: one takes
 * no argument, two wrap singleton instances and one gets null.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
/// <summary>
/// Holds no state apart from the container field below, which only Execute reads.
/// </summary>
public class InitViewCommand : SimpleCommand
{
    /// <summary>
    /// Container whose view fields are handed to the mediators; it is set at the start of Execute
    /// and read only there.
    /// </summary>
    private MainContainer mainContainer;

    public InitViewCommand()
    {
    }

    /// <summary>
    /// Mediators are registered one after another in source order. PureMVC runs each mediator's
    /// registration hook as it is added, so at that moment only the mediators listed above it are
    /// registered.
    /// </summary>
    public override void Execute(INotification notification)
    {
        // PureMVC's SimpleCommand.Execute is empty, so this call adds no behaviour ahead of the
        // registrations.
        base.Execute(notification);

        // The as-cast yields null for any body that is not a MainContainer. The very first
        // registration then dereferences it and throws NullReferenceException, so in that case no
        // mediator is registered at all.
        mainContainer = notification.Body as MainContainer;

        // register home mediator
        Facade.RegisterMediator(new HomePanelMediator(mainContainer.homePanel));
        // register gacha mediator
        Facade.RegisterMediator(new GachaPanelMediator(mainContainer.gachaPanel));
        // register pvp result mediator
        Facade.RegisterMediator(new PVPResultMediator(mainContainer.pvpResultView));
        // register quest mediator
        Facade.RegisterMediator(new QuestPanelMediator(mainContainer.questPanel));
        // register questing mediator
        Facade.RegisterMediator(new QuestingMediator(mainContainer.questingPanel));
        // register gacha summary mediator
        Facade.RegisterMediator(new GachaSummaryMediator(mainContainer.gachaSummary));
        // register boss list mediator
        Facade.RegisterMediator(new BossListPanelMediator(mainContainer.bossListPanel));
        // register deck manager mediator
        Facade.RegisterMediator(new DeckManagerPanelMediator(mainContainer.deckManagerPanel));
        // register toolbar mediator
        Facade.RegisterMediator(new ToolBarPanelMediator(mainContainer.toolBarPanel));
        // register enhance card mediator
        Facade.RegisterMediator(new CardEnhancelMediator(mainContainer.EnhanceViewObj));
        // register gallery mediator
        Facade.RegisterMediator(new GalleryMediator(mainContainer.GallaryViewObj));
        // register collection mediator
        Facade.RegisterMediator(new CollectionMediator(mainContainer.CollectionPanelViewObj));
        // register box gacha mediator
        Facade.RegisterMediator(new BoxGachaMediator(mainContainer.boxGachaCardView));
        // register shop mediator
        Facade.RegisterMediator(new ShopMediator(mainContainer.shopPanel));
        // register setting mediator
        Facade.RegisterMediator(new SettingMediator(mainContainer.settingView));
        // register payment panel mediator
        Facade.RegisterMediator(new PaymentPanelMediator(mainContainer.paymentPanel));
        // register boss fight mediator
        Facade.RegisterMediator(new BossFightingPanelMediator(mainContainer.bossFightingPanel));
        // register card browser mediator
        Facade.RegisterMediator(new CardBrowserMediator(mainContainer.cardBrowserPanel));

		// A static flag on the new deck edit mediator picks the deck editor. True registers the
		// single-panel DeckEditPanelMediator on deckEditPanel; false registers the two-step editor
		// on newDeckEditPanelView. The panel that is not chosen gets no mediator here. The sell
		// card pair further down works the same way through SellCardMediator.useOldSellCard.
		if (NewDeckEditPanelMediator.useOldDeckEdit)
		{
        	// register deck edit mediator
        	Facade.RegisterMediator(new DeckEditPanelMediator(mainContainer.deckEditPanel));
		}
	else
		{
			// register deck edit mediator (2-step deck edit)
			Facade.RegisterMediator(new NewDeckEditPanelMediator(mainContainer.newDeckEditPanelView));
		}
		
        // register card merge result mediator
        Facade.RegisterMediator(new CardMergeResultMediator(mainContainer.cardMergeResultPanel));
        // register get new card mediator
        Facade.RegisterMediator(new GetNewCardMediator(mainContainer.getNewCardPanel));
        // register card AD mediator
        Facade.RegisterMediator(new CardADMediator(mainContainer.cardADPanel));
        // register gacha animation mediator
        Facade.RegisterMediator(new GachaAniMediator(mainContainer.gachaAniPanel));
        // register fte mediator
        Facade.RegisterMediator(new FTEMediator(mainContainer.ftePanel));
        // register faction mediator
        Facade.RegisterMediator(new FactionMediator(mainContainer.factionPanel));
        // register faction desc mediator
        Facade.RegisterMediator(new FactionDescMediator(mainContainer.factionDescPanel));
        // register story board mediator
        Facade.RegisterMediator(new StoryBoardMediator(mainContainer.storyBoardPanel));
        // register use item prompt mediator
        Facade.RegisterMediator(new UseItemPromptMediator(mainContainer.useItemPromptPanel));
        // register confirm dialog mediator
        Facade.RegisterMediator(new ConfirmDialogMediator(mainContainer.confirmDialogPanel));
        // register Player Info mediator
        Facade.RegisterMediator(new PlayerInfoMediator(mainContainer.playerInfoPanel));
        // register single input panel
        Facade.RegisterMediator(new SingleInputMediator(mainContainer.singleInputPanel));
        // register CardDetail panel
        Facade.RegisterMediator(new CardDetailMediator(mainContainer.cardDetailPanel));
        // register LevelUpAnim
		Facade.RegisterMediator(new LevelUpAnimMediator(mainContainer.levelUpAnimPanel));
        // register PointDispatchMediator
        Facade.RegisterMediator(new PointDispatchMediator(mainContainer.pointDispatchPanel));
        // register PointDispatchPopUpMediator
        Facade.RegisterMediator(new PointDispatchPopUpMediator(mainContainer.pointDispatchPopUpPanel));
        // register GiftBoxMediator
        Facade.RegisterMediator(new GiftBoxMediator(mainContainer.giftBoxPanel));
        // register PvEResultMediator
        Facade.RegisterMediator(new PvEResultMediator(mainContainer.pvEResultPanel));
        // register ItemBrowserMediator
        Facade.RegisterMediator(new ItemBrowserMediator(mainContainer.itemBrowserView));
        // register ChatMediator
        Facade.RegisterMediator(new KBChatMediator(mainContainer.chatPanel));
        // register sell card mediator
        if (SellCardMediator.useOldSellCard)
			Facade.RegisterMediator(new EvolveSellMediator(mainContainer.evolveSellView));
		else
			Facade.RegisterMediator(new SellCardMediator(mainContainer.sellCardView));
		
        // register EvolveActionMediator
        Facade.RegisterMediator(new EvolveActionMediator(mainContainer.CardEvolveView));
        // register CardFoilMediator
        Facade.RegisterMediator(new CardFoilMediator(mainContainer.CardFoilView));
        // register EvolveResultMediator
        Facade.RegisterMediator(new EvolveResultMediator(mainContainer.evolveResultView));
        // register FoilResultMediator
        Facade.RegisterMediator(new FoilResultMediator(mainContainer.foilResultView));
        // register EvolveHomeMediator
        Facade.RegisterMediator(new EvolveHomeMediator(mainContainer.evolveHomeView));
        // register PlayerFightingPanelMediator
        Facade.RegisterMediator(new PlayerFightingPanelMediator(mainContainer.playerFightingPanel));
        // register BeginnerOfferMediator
        BeginnerOfferMediator beginnerOfferMediator = new BeginnerOfferMediator(mainContainer.beginnerView);
        // The beginner offer mediator is first given the widget held by the home panel and only
        // then registered. Assigning boWidget after RegisterMediator would leave it unset while
        // the facade runs the mediator's registration hook.
        beginnerOfferMediator.boWidget = mainContainer.homePanel.bgwdt;
        // The instance registered here is the one configured above, so the widget it received
        // stays in place.
        Facade.RegisterMediator(beginnerOfferMediator);
        // register UpgradeCardAnimMediator
        Facade.RegisterMediator(new UpgradeCardAnimMediator(mainContainer.upgradeCardAnimPanel));
        // register VersusAnimMediator
        Facade.RegisterMediator(new VersusAnimMediator(mainContainer.versusAnimPanel));
        // register OTADownloadingMediator
        Facade.RegisterMediator(new OTADownloadingMediator(mainContainer.otaDownloadingPanel));
        // register ArenaLobbyMediator
        Facade.RegisterMediator(new ArenaLobbyMediator(mainContainer.arenaLobby));
        // register SmallArenaMediator
        Facade.RegisterMediator(new SmallArenaMediator(mainContainer.smallArenaView));
        // register KIDMediator
        Facade.RegisterMediator(new KIDMediator(mainContainer.kidView));
        // register SettingSignUpMediator
        Facade.RegisterMediator(new SettingSignUpMediator(mainContainer.settingSignUpView));
        // register KIDReloginMediator
		Facade.RegisterMediator(new KIDReloginMediator(mainContainer.kidRelogin));
        // register HelpMediator
        Facade.RegisterMediator(new HelpMediator(mainContainer.helpView));
        // register SettingLangMediator
        Facade.RegisterMediator(new SettingLangMediator(mainContainer.settingLangView));
		// register appiRater
        Facade.RegisterMediator(new AppIRaterMediator(mainContainer.appIRaterView));
        // register FoilFTE
        Facade.RegisterMediator(new FoilFTEMediator(mainContainer.cardFoilFTEView));
        // register OpenID
        Facade.RegisterMediator(new OpenIdMediator());
        // This mediator and the next wrap the singleton Instance of their classes rather than a
        // MainContainer field. Their targets therefore come from those classes and not from the
        // container in the notification.
        Facade.RegisterMediator(new KBGameCenterMediator(GoogleGameCenter.Instance));
        Facade.RegisterMediator(new LanreDorMediator(LanreDor.Instance));
		// register LoginRewardMediator
        Facade.RegisterMediator(new LoginRewardMediator(mainContainer.loginRewardView));
		// register EventCenterMediator
        Facade.RegisterMediator(new EventCenterMediator(mainContainer.eventCenterView));
		// register UserBanDialogMediator
		Facade.RegisterMediator(new UserBanDialogMediator(mainContainer.userBanDialog));
		// The registrations from here to the offer tool mediator have no per-line comments but
		// follow the same pattern: each mediator is built on one MainContainer view field and
		// registered immediately.
		Facade.RegisterMediator(new MiniGameMediator(mainContainer.miniGameView));
        Facade.RegisterMediator(new InboxPanelMediator(mainContainer.inboxPanelView));
        Facade.RegisterMediator(new ComposeMailMediator(mainContainer.composeMailView));
        Facade.RegisterMediator(new ReadMailMediator(mainContainer.readMailView));
        Facade.RegisterMediator(new ReadAttachMentMediator(mainContainer.readAttachMent));
	  	Facade.RegisterMediator(new GuildGateMediator(mainContainer.guildGateView));
	  	Facade.RegisterMediator(new GuildJoinMediator(mainContainer.guildJoinView));
	  	Facade.RegisterMediator(new GuildCreateMediator(mainContainer.guildCreateView));
	  	Facade.RegisterMediator(new GuildMainMediator(mainContainer.guildMainView));
	  	Facade.RegisterMediator(new GuildEditCrestMediator(mainContainer.guildEditCrestView));
		Facade.RegisterMediator(new GuildBossMediator(mainContainer.guildBossView));
		Facade.RegisterMediator(new GuildBossResultMediator(mainContainer.guildBossResultView));
		Facade.RegisterMediator(new ChestGiftMediator(mainContainer.chestGiftView));
		Facade.RegisterMediator(new CommonInfoMediator(mainContainer.commonInfoView));
		Facade.RegisterMediator(new CastleWorldMapMediator(mainContainer.castleWorldMapView));
		Facade.RegisterMediator(new CastleMarchingMediator(mainContainer.castleMarchingView));
		Facade.RegisterMediator(new CastleEnterStateMediator(mainContainer.castleEnterStateView));
		Facade.RegisterMediator(new CastleBossMediator(mainContainer.castleBossView));
		Facade.RegisterMediator(new CastleSelectDifficultMediator(mainContainer.castleSelectDifficultView));
		Facade.RegisterMediator(new AchievementMediator(mainContainer.achievementView));
		Facade.RegisterMediator(new DailyQuestMediator(mainContainer.dailyQuestView));
		Facade.RegisterMediator(new CastleStoryMediator(mainContainer.CastleStoryViewObj));
		Facade.RegisterMediator(new OfferToolMediator(mainContainer.OfferToolViewObj));
        // register buy multi item mediator
        Facade.RegisterMediator(new BuyMultiItemMediator(mainContainer.buyMultiItemPanel));
        // register FriendRewardsMediator
		Facade.RegisterMediator(new FriendRewardsMediator(mainContainer.FriendRewardsViewObj));
		// register FriendRewardsIntroduceMediator
		Facade.RegisterMediator(new FriendRewardsIntroduceMediator(mainContainer.FriendRewardsIntroduceViewObj));
		// register InventoryMediator
		Facade.RegisterMediator(new InventoryMediator(mainContainer.InventoryViewObj));
		// register InventoryGlobalMediator
		Facade.RegisterMediator(new InventoryGlobalMediator(mainContainer.InventoryGlobalViewObj));
		// register SubscriptionRewardMediator
		Facade.RegisterMediator(new SubscriptionRewardMediator(mainContainer.SubscriptionRewardViewObj));
		// register InterstitialAdsMediator
		Facade.RegisterMediator(new InterstitialAdsMediator(mainContainer.InterstitialAdsViewObj));
		// The VIP mediator is registered with a null view component, so it gets nothing from the
		// MainContainer.
		Facade.RegisterMediator(new VIPMediator(null));
		// register AchievementDetailMediator
		Facade.RegisterMediator(new AchievementDetailMediator(mainContainer.achievementDetailView));
		// register DailyRewardDetailMediator
		Facade.RegisterMediator(new DailyRewardDetailMediator(mainContainer.dailyQuestRewardDetailView));
		// register ToasterMediator
		Facade.RegisterMediator(new ToasterMediator(mainContainer.toasterView));
        // register GuildDetailMediator
		Facade.RegisterMediator(new GuildDetailInfoMediator(mainContainer.guildDetailPanel));
    }
}
