using UnityEngine;
using Xunit;

namespace Tests
{
	// The private inventory and the vault from the shop's side bar, using items, and ItemProxy's counts.
	public class ItemTests
	{
		const string Shop = "MainScene/toolBarPanel/train/template(Clone)#7";
		// The side bar's second button: the shop's inventory, the inventory's vault.
		const string SideBar2 = "MainScene/toolBarPanel/train/template(Clone)#2";
		const string Slot = "MainScene/InventoryViewObj/DraggablePages/PagePrefab(Clone)/ItemsRoot/ItemPrefab(Clone)#";
		const string VaultSlot = "MainScene/InventoryGlobalViewObj/DraggablePages/PagePrefab(Clone)/ItemsRoot/ItemPrefab(Clone)#";
		const string Use = "MainScene/InventoryViewObj/UseItemTrigger";

		static ItemProxy Items
		{
			get { return ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy; }
		}

		static InventoryView Inventory
		{
			get { return MainContainer._instance.InventoryViewObj; }
		}

		static void OpenInventory()
		{
			Player.Click(Shop);
			Assert.True(Player.Click(SideBar2));
		}

		[Fact]
		public void BothInventoriesListTheirItemsAndUsingAStaminaTonicRaisesTheStamina()
		{
			Game.Start();
			Game.Home();
			try
			{
				OpenInventory();
				Assert.NotNull(Game.Sent("ItemService.getItemConfig"));
				Assert.NotNull(Game.Sent("ItemService.getPrivateInventoryEx"));
				Assert.Equal("x2", Game.Label(Slot + "1/number"));
				Assert.Equal("x1", Game.Label(Slot + "2/number"));

				Assert.True(Player.Click(Slot + "1"));
				Assert.StartsWith("[FFF1A4]Stamina Tonic", Game.Label("MainScene/InventoryViewObj/DescriptionLabel"));
				Assert.True(Player.Click(Use));
				Assert.Contains(" itemId=1 itemCount=1 source=module_inventory ", Game.Sent("ItemService.useItemEx"));
				Assert.Equal("x1", Game.Label(Slot + "1/number"));
				// The gauge that shows it is hidden in the inventory, as ModuleSwitchedCommad has it.
				Assert.Equal("15/15", MainContainer._instance.apBp.bpLabel.text);

				Assert.True(Player.Click(SideBar2));
				Assert.NotNull(Game.Sent("PackService.getCardVault"));
				Assert.Equal("x2", Game.Label(VaultSlot + "1/number"));
				Assert.Equal("x1", Game.Label(VaultSlot + "2/number"));
				Assert.True(Player.Click(VaultSlot + "1"));
				Assert.True(Player.Click("MainScene/InventoryGlobalViewObj/LootTrigger"));
				Assert.Contains(" content=2_1003:1:1 ", Game.Sent("PackService.collectCardtoDeck"));
				Assert.Equal("x1", Game.Label(VaultSlot + "1/number"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void TheItemBrowserShowsARewardItemAndGoesBack()
		{
			Game.Start();
			Game.Home();
			try
			{
				// As a login reward's item sends it (LoginRewardItem.OnCardClick).
				RewardBaseVO reward = new RewardBaseVO { type = 1, subtype = 1, count = 2 };
				reward.fixData();
				ApplicationFacade.Instance.SendNotification("notification_item_browser", reward);
				Player.Settle();
				Assert.Equal("Stamina Tonic", Game.Label("MainScene/itemBrowserView/l_name"));
				Assert.Equal("x2", Game.Label("MainScene/itemBrowserView/l_num"));
				Assert.True(Player.Click("MainScene/toolBarPanel/train/template(Clone)#1"));
				Assert.Null(Player.Find("MainScene/itemBrowserView"));
				Assert.NotNull(Player.Find("MainScene/homePanel"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void AnItemThePlayerHasNoneOfOrStaminaAlreadyFullIsNotUsed()
		{
			Game.Start();
			Game.Home();
			Game.Answer("ItemService.getPrivateInventoryEx", "{\"success\": true, \"properties\": [{\"count\": 1, \"extra\": {\"type\": 1, \"subtype\": 1, \"count\": 1}}], " +
				"\"numbersOfGlobal\": [0], \"slotNum\": 16, \"slotCost\": {}}");
			try
			{
				OpenInventory();
				// Home keeps the stamina a tonic used before refilled: this use starts from none.
				PlayerInfoProxy.Instance().data.curBP = 0;
				Assert.True(Player.Click(Use));
				Assert.Equal("", Game.Label(Slot + "1/number"));
				Game.ClearSent();
				// Nothing left to select: the button is off, and the view's own count check refuses too.
				Assert.False(Player.Click(Use));
				Inventory.UseItem(null);
				Assert.Null(Game.Sent("ItemService.useItemEx"));

				Game.Home();
				OpenInventory();
				PlayerInfoProxy.Instance().data.curBP = PlayerInfoProxy.Instance().data.maxBP;
				Game.ClearSent();
				Player.Click(Use);
				Assert.Null(Game.Sent("ItemService.useItemEx"));
				Assert.Equal("Your stamina is full.", Game.Label("MainScene/confirmDialogPanel/descLabel"));
			}
			finally
			{
				Game.Forget("ItemService.getPrivateInventoryEx");
				Game.Home();
			}
		}

		[Fact]
		public void StacksFollowTheItemConfigAndSlotsUnlockAPageAtTheirGemCost()
		{
			Game.Start();
			Game.Home();
			Game.Answer("ItemService.getItemConfig", "{\"success\": true, \"items\": [{\"itemId\": 1, \"normalCost\": \"gems:10\", \"inventoryUse\": 1, \"stack\": 5}]}");
			Game.Answer("ItemService.getPrivateInventoryEx", "{\"success\": true, \"properties\": [{\"count\": 7, \"extra\": {\"type\": 1, \"subtype\": 1, \"count\": 7}}], " +
				"\"numbersOfGlobal\": [3], \"slotNum\": 32, \"slotCost\": {\"32\": 50}}");
			Game.Answer("ItemService.unLockInventorySlots", "{\"success\": true}");
			try
			{
				OpenInventory();
				// Seven potions stack by five; the three shared ones fill the last stack first.
				Assert.Equal("x5", Game.Label(Slot + "1/number"));
				Assert.Equal("x2", Game.Label(Slot + "2/number"));
				Player.Click(Slot + "1");
				Assert.Contains("Shared: 1\n[E08000]Here: 4", Game.Label("MainScene/InventoryViewObj/DescriptionLabel"));
				Player.Click(Slot + "2");
				Assert.Contains("Shared: 2\n", Game.Label("MainScene/InventoryViewObj/DescriptionLabel"));
				// The count to use goes up to the stack's two potions, and no further.
				Assert.True(Player.Click("MainScene/InventoryViewObj/NumberAdjustment/PlusButton"));
				Assert.Equal("2", Game.Label("MainScene/InventoryViewObj/ItemNumberLabel"));
				Assert.False(Player.Click("MainScene/InventoryViewObj/NumberAdjustment/PlusButton"));
				Assert.Equal(2, Inventory.DraggablePages.MaxPageNum());

				ApplicationFacade.Instance.SendNotification("module_unlock_new_page");
				Assert.Equal("50", Game.Label("MainScene/InventoryViewObj/addPromotePrefab(Clone)/gems"));
				Assert.True(Player.Click("MainScene/InventoryViewObj/addPromotePrefab(Clone)/okButton"));
				Assert.NotNull(Game.Sent("ItemService.unLockInventorySlots"));
				Assert.Equal(3, Inventory.DraggablePages.MaxPageNum());

				// No cost for the next slot count: nothing more to unlock.
				Game.ClearSent();
				ApplicationFacade.Instance.SendNotification("module_unlock_new_page");
				Player.Settle();
				Assert.Equal("No more slots to unlock.", Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Assert.Null(Game.Sent("ItemService.unLockInventorySlots"));
			}
			finally
			{
				Game.Forget("ItemService.getItemConfig");
				Game.Forget("ItemService.getPrivateInventoryEx");
				Game.Forget("ItemService.unLockInventorySlots");
				Game.Home();
			}
		}

		[Fact]
		public void ItemCountsFollowTheUseAnswers()
		{
			Game.Start();
			Game.Home();
			Game.Answer("ItemService.useItemEx", "{\"success\": true, \"added\": [{\"type\": 1, \"subtype\": 2, \"count\": 3}, {\"type\": 1, \"subtype\": 42, \"count\": 1}]}");
			try
			{
				// Too few gems to buy the missing refill: the prompt answers no as it closes.
				bool? answered = null;
				int gems = PlayerInfoProxy.Instance().data.gems;
				PlayerInfoProxy.Instance().data.gems = 0;
				ApplicationFacade.Instance.SendNotification("module_use_item_prompt", new UseItemConfirmationVO(string.Empty, 2, 1, true, ok => answered = ok));
				Player.Settle();
				Player.Click("MainScene/useItemPromptPanel/BuyAndUseButton");
				PlayerInfoProxy.Instance().data.gems = gems;
				Assert.False(answered);
				Game.Home();

				// The prompt's buy and use of the energy refill, which the player holds none of: the answer's count
				// replaces the held one and its player has the energy refilled.
				ApplicationFacade.Instance.SendNotification("module_use_item_prompt", new UseItemConfirmationVO(string.Empty, 2, 1, true));
				Player.Settle();
				Assert.True(Player.Click("MainScene/useItemPromptPanel/BuyAndUseButton"));
				Assert.Contains(" itemId=2 itemCount=1 source=module_home ", Game.Sent("ItemService.useItem"));
				Assert.Equal(0, Items.GetItemCount(2));
				Assert.Equal(PlayerInfoProxy.Instance().data.maxAP, PlayerInfoProxy.Instance().data.curAP);

				// A used chest's contents add to the held items, new ones join the list.
				OpenInventory();
				int tonics = Items.GetItemCount(2);
				Player.Click(Slot + "1");
				Player.Click(Use);
				Assert.Equal(tonics + 3, Items.GetItemCount(2));
				Assert.Equal(1, Items.GetItemCount(42));
			}
			finally
			{
				Game.Forget("ItemService.useItemEx");
				Game.Home();
			}
		}
	}
}
