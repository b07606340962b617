/*
 * Mediates the friend invite rules screen: module_friend_rewards_introduce (the friend rewards
 * screen's introduce button, or its side bar) opens it, its close button goes back.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class FriendRewardsIntroduceMediator : GameModuleMediator
{
	/// <summary>
	/// Using new hides the NAME inherited from GameModuleMediator. This value is the one passed to
	/// base.
	/// </summary>
	public new const string NAME = "FriendRewardsIntroduceMediator";

	public FriendRewardsIntroduceView innerView;

	public FriendRewardsIntroduceMediator(FriendRewardsIntroduceView view) : base(NAME, view)
	{
		innerView = view;
		// The view reports its close button through this handler, so handleAction receives
		// AC_CLOSE.
		innerView.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return "module_friend_rewards_introduce";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_friend_rewards_introduce");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_friend_rewards_introduce":
				// The screen is pushed only when inactive. A repeated notification while the rules
				// are shown just resets the text instead of stacking the screen twice.
				if (!isActive)
				{
					Push(false, true);
				}
				innerView.SetContent();
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case FriendRewardsIntroduceView.AC_CLOSE:
				// Popping leaves this screen and goes back to the one beneath it.
				Pop();
				break;
		}
	}
}
