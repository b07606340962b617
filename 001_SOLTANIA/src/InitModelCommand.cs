/*
 * Creates and registers every data proxy on the facade during startup. Commands look proxies up by
 * name, for example BIProxy, PaymentProxy, ModuleStackProxy and ApplicationProxy, and cast the
 * result. A command that runs before its proxy is registered therefore gets null and throws on
 * first use.
 */
using UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;

public class InitModelCommand : SimpleCommand 
{
	public InitModelCommand(){}
	
	public override void Execute(INotification notification)
	{
		base.Execute(notification);
		// RegisterProxy calls each proxy's OnRegister as it is added, so a proxy that uses another
		// during registration must come after it in this list.
		Facade.RegisterProxy(new ApplicationProxy());
		Facade.RegisterProxy(new ServerProxy());
		Facade.RegisterProxy(new QuestProxy());
		Facade.RegisterProxy(new HomeProxy());
		Facade.RegisterProxy(new GachaProxy());
		Facade.RegisterProxy(new VersusProxy());
		Facade.RegisterProxy(new BossProxy());
		Facade.RegisterProxy(new DeckProxy());
		Facade.RegisterProxy(new MenuProxy());
		Facade.RegisterProxy(new MergeProxy());
		Facade.RegisterProxy(new ItemProxy());
		Facade.RegisterProxy(new GalleryProxy());
		Facade.RegisterProxy(new BIProxy());//BI (Business Intelligence,数据)
		Facade.RegisterProxy(new PlayerPrefsProxy());
		Facade.RegisterProxy(new PaymentProxy()); //支付系统
		Facade.RegisterProxy(new ModuleStackProxy());
		Facade.RegisterProxy(new FTEProxy());
		// StringCommon.GetFactionName reads player info through PlayerInfoProxy and returns an
		// empty string when there is none.
		Facade.RegisterProxy(new PlayerInfoProxy());//用户信息
		Facade.RegisterProxy(new PVPProxy());
		Facade.RegisterProxy(new EvolveProxy());
		Facade.RegisterProxy(new GiftBoxProxy());
		Facade.RegisterProxy(new SecretaryProxy());
		Facade.RegisterProxy(new GameMessageProxy());
		Facade.RegisterProxy(new SimulatorProxy());
		Facade.RegisterProxy(new CardProxy());
		Facade.RegisterProxy(new HelpProxy());
		Facade.RegisterProxy(new SoundProxy());
		Facade.RegisterProxy(new OpenIdProxy());
		Facade.RegisterProxy(new MiniGameProxy());
		Facade.RegisterProxy(new InboxProxy());
		Facade.RegisterProxy(new GuildProxy());
		Facade.RegisterProxy(new GuildBossProxy());
		Facade.RegisterProxy(new SodaProxy());
		Facade.RegisterProxy(new CastleSiegeProxy());
		
		Facade.RegisterProxy(new AchievementProxy());
		Facade.RegisterProxy(new DailyQuestProxy());
		Facade.RegisterProxy(new EventCenterProxy());
		Facade.RegisterProxy(new OfferToolProxy());
		Facade.RegisterProxy(new FriendRewardsProxy());
		Facade.RegisterProxy(new SubscriptionRewardProxy());
		Facade.RegisterProxy(new InterstitialAdsProxy());
		Facade.RegisterProxy(new LanreDorProxy());
		Facade.RegisterProxy(new UseAndBuyBuffItemProxy());
		Facade.RegisterProxy(new GoogleQuestProxy());
		Facade.RegisterProxy(new VIPProxy());
	}
}
