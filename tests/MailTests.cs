/*
 * Drives the inbox and the gift box through clicks on scene paths, then checks the requests sent,
 * read back with Game.Sent, against what the views and InboxProxy show. Every test starts the game
 * and goes home first, and its finally block goes home again. Any answer a test overrides with
 * Game.Answer is released with Game.Forget, so later tests get the default answers. The titles,
 * ids and counts asserted come from those default answers.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
	// Mail and gift box, opened from the home screen's button chain: the inbox (InboxPanelMediator and
	// InboxProxy) lists, reads, blocks, deletes, sends and takes attachments; the gift box collects gifts.
	public class MailTests
	{
		/// <summary>
		/// Paths are built by appending to these: Inbox ends in a slash so child names follow it,
		/// and Gifts ends in "#" so a gift's number follows it.
		/// </summary>
		const string Inbox = "MainScene/inboxPanelView/";
		const string Gifts = "MainScene/giftBoxPanel/itemTable/itemPrefab(Clone)#";

		static InboxProxy Proxy
		{
			get { return ApplicationFacade.Instance.RetrieveProxy(InboxProxy.NAME) as InboxProxy; }
		}

		/// <summary>
		/// A path that is not found makes GetComponent run on null and throw, so a vanished object
		/// fails the test here instead of reading as an empty label.
		/// </summary>
		static string Text(string path)
		{
			return Player.Find(path).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// Rows are named item0, item1 and so on from the top of the list.
		/// </summary>
		static string Title(int row)
		{
			return Text(Inbox + "itemGrid/item" + row + "/titleLabel");
		}

		static bool Claimed(int gift)
		{
			return Player.Find(Gifts + gift).GetComponent<GiftBoxItem>().IsClaimed();
		}

		static void OpenInbox()
		{
			Game.Start();
			Game.Home();
			Player.Click("MainScene/homePanel/homeButtonChain/TipsView/btn_inbox");
		}

		[Fact]
		public void InboxListsReadsBlocksAndDeletesMails()
		{
			OpenInbox();
			try
			{
				// The default inbox holds three mails, two of them unread.
				Assert.Equal(new[] { "Trade?", "Guild invite", "Welcome" }, new[] { Title(0), Title(1), Title(2) });
				Assert.Equal(2, Proxy.unreadMessage);

				// Opening the second row fetches mail 2, and reading it drops the unread count
				// from 2 to 1.
				Player.Click(Inbox + "itemGrid/item1");
				Assert.Contains("mailId=2 ", Game.Sent("MailService.getMail"));
				Assert.Equal("Our guild has room for one more. Send a request and I will let you in.", Text("MainScene/readMailView/bodyLabel"));
				Assert.Equal(1, Proxy.unreadMessage);

				// Blocking goes through the confirm dialog and sends the sender's uid.
				Player.Click("MainScene/readMailView/blockButton");
				Player.Click("MainScene/confirmDialogPanel/okButton");
				Assert.Contains("uids=10003 ", Game.Sent("MailService.block"));

				// A delete the server refuses leaves the mail open and listed.
				Game.Answer("MailService.delMail", "{\"success\": false, \"code\": 20000}");
				Player.Click("MainScene/readMailView/deleteButton");
				Assert.NotNull(Player.Find("MainScene/readMailView"));
				// With the refusal released, the second delete gets the default success answer.
				Game.Forget("MailService.delMail");
				Player.Click("MainScene/readMailView/deleteButton");
				Assert.Contains("mailIds=2 ", Game.Sent("MailService.delMail"));
				// The list closes up after the delete, leaving no third row.
				Assert.Equal(new[] { "Trade?", "Welcome" }, new[] { Title(0), Title(1) });
				Assert.Null(Player.Find(Inbox + "itemGrid/item2"));

				Player.Click(Inbox + "blockListTab");
				Assert.Equal("Rival", Title(0));
			}
			finally
			{
				Game.Forget("MailService.delMail");
				Game.Home();
			}
		}

		[Fact]
		public void NewMailsReplaceTheirOldCopiesAndTheNextAskStartsAfterThem()
		{
			OpenInbox();
			try
			{
				// The answer brings a new mail 9 and a new copy of mail 2.
				Game.Answer("MailService.getInbox", "{\"success\": true, \"mails\": [{\"mailId\": 9, \"title\": \"Raid tonight\"}, {\"mailId\": 2, \"title\": \"Guild invite, again\"}]}");
				// Switching away and back to the mail tab makes the inbox ask the server again.
				Player.Click(Inbox + "sentTab");
				Player.Click(Inbox + "mailTab");
				// The ask starts after 3, the highest id held; the copy of mail 2 takes the old
				// one's row and mail 9 goes on top, four rows in all.
				Assert.Contains("maxId=3 ", Game.Sent("MailService.getInbox"));
				Assert.Equal(new[] { "Raid tonight", "Trade?", "Guild invite, again", "Welcome" }, new[] { Title(0), Title(1), Title(2), Title(3) });
				Assert.Null(Player.Find(Inbox + "itemGrid/item4"));

				Player.Click(Inbox + "mailTab");
				// After the answer the highest id held is 9, so the next ask starts there.
				Assert.Contains("maxId=9 ", Game.Sent("MailService.getInbox"));
			}
			finally
			{
				Game.Forget("MailService.getInbox");
				// Removes mail 9 from the proxy so later tests see the default list.
				Proxy.DelMail(new List<int> { 9 });
				Game.Home();
			}
		}

		[Fact]
		public void AnAttachmentShowsItsRewardsAndIsTaken()
		{
			OpenInbox();
			try
			{
				Player.Click(Inbox + "attachmentTab");
				Assert.Equal(new[] { "Arena rewards", "Login gift" }, new[] { Title(0), Title(1) });
				Assert.Equal(1, Proxy.unreadAttachment);

				Player.Click(Inbox + "itemGrid/item0");
				Assert.Equal("x2", Text("MainScene/readAttachMent/rewardGrid/reward0/number"));
				Assert.Equal("x1", Text("MainScene/readAttachMent/rewardGrid/reward1/number"));
				// Clears the record so the checks below only see requests made by the claim.
				Game.ClearSent();
				Player.Click("MainScene/readAttachMent/claimButton");
				Assert.Contains("mailId=1 month=1 ", Game.Sent("MailService.attachmentReceive"));
				// Claiming closes the attachment view and asks for the attachment list again.
				Assert.Null(Player.Find("MainScene/readAttachMent"));
				Assert.NotNull(Game.Sent("MailService.attachmentList"));

				// One already taken offers nothing to claim.
				Player.Click(Inbox + "itemGrid/item1");
				Assert.Null(Player.Find("MainScene/readAttachMent/claimButton"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ComposingRefusesAnEmptyTextAndSendsTheMail()
		{
			OpenInbox();
			try
			{
				Player.Click(Inbox + "composeButton");
				Player.Type("MainScene/composeMailView/toInput", "Rival");
				Player.Type("MainScene/composeMailView/titleInput", "Deal");
				Game.ClearSent();
				Player.Click("MainScene/composeMailView/sendButton");
				// With no body the send is refused before any request goes out.
				Assert.Null(Game.Sent("MailService.sendMail"));

				Player.Type("MainScene/composeMailView/bodyInput", "Send the card.");
				Player.Click("MainScene/composeMailView/sendButton");
				Assert.Contains("name=Rival title=Deal body=Send the card. ", Game.Sent("MailService.sendMail"));
				Assert.Null(Player.Find("MainScene/composeMailView"));
				Player.Click(Inbox + "sentTab");
				Assert.Equal("Deal", Title(0));
				// The sent list's info label starts with the recipient's name.
				Assert.StartsWith("Rival ", Text(Inbox + "itemGrid/item0/infoLabel"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void GiftBoxCollectsOneGiftThenAll()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click("MainScene/homePanel/homeButtonChain/giftBoxButton");
				// Claiming gift 2 leaves gift 1 unclaimed and lowers the count from 2/50 to 1/50.
				Assert.Equal("2/50", Text("MainScene/giftBoxPanel/giftsCount"));

				Player.Click(Gifts + "2/button");
				Assert.Contains("giftGid=2 ", Game.Sent("GiftBoxService.receiveGift"));
				Assert.Equal(new[] { false, true }, new[] { Claimed(1), Claimed(2) });
				Assert.Equal("1/50", Text("MainScene/giftBoxPanel/giftsCount"));

				// The tool bar's "Claim all".
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#2");
				Assert.NotNull(Game.Sent("GiftBoxService.receiveAllGifts"));
				Assert.True(Claimed(1));
			}
			finally
			{
				Game.Home();
			}
		}
	}
}
