/*
 * Checks the show and hide notifications that ModuleStackProxy sends as modules are pushed, popped
 * and cleared, as seen by a mediator registered on the game's facade.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Xunit;

namespace Tests
{
	// The module stack that every screen change goes through.
	public class ModuleStackTests
	{
		/// <summary>
		/// Only records modules named with the test_ prefix, so notifications from the running
		/// game's own modules stay out of the record.
		/// </summary>
		class Recorder : Mediator
		{
			public readonly List<string> seen = new List<string>();

			public Recorder() : base("ModuleStackTests.Recorder")
			{
			}

			public override IList<string> ListNotificationInterests()
			{
				return new List<string> { "moduleStackShow", "moduleStackHide" };
			}

			public override void HandleNotification(INotification notification)
			{
				string module = notification.Body as string;
				if (module != null && module.StartsWith("test_"))
					seen.Add((notification.Name == "moduleStackShow" ? "show " : "hide ") + module);
			}
		}

		[Fact]
		public void PushPopBottomModulesAndClear()
		{
			Recorder recorder = new Recorder();
			ApplicationFacade.Instance.RegisterMediator(recorder);
			// A new proxy starts with an empty stack, and its notifications still reach the
			// recorder.
			ModuleStackProxy stack = new ModuleStackProxy();

			stack.PushModule("test_home");
			stack.PushModule("test_shop");
			Assert.Equal("test_shop", stack.PopModule());
			// Each push hides the old top before showing the new one, and the pop hides test_shop,
			// then shows test_home again.
			Assert.Equal(new[] { "show test_home", "hide test_home", "show test_shop", "hide test_shop", "show test_home" }, recorder.seen);

			// A bottom module alone on the stack gives way to the next module pushed.
			recorder.seen.Clear();
			stack.ClearModule();
			stack.PushModuleWithBottom("test_bar");
			stack.PushModule("test_bar");
			Assert.Equal(new[] { "hide test_home", "show test_bar", "hide test_bar", "show test_bar" }, recorder.seen);
			Assert.Equal("test_bar", stack.PopModule());
			// Once the last module is popped, popping an empty stack returns string.Empty.
			Assert.Equal(string.Empty, stack.PopModule());

			// Clearing hides only the top module and leaves nothing to go back to.
			recorder.seen.Clear();
			stack.PushModule("test_home");
			stack.PushModule("test_shop");
			stack.ClearModule();
			Assert.Equal(new[] { "show test_home", "hide test_home", "show test_shop", "hide test_shop" }, recorder.seen);
			Assert.Equal(string.Empty, stack.PeekModule());
		}
	}
}
