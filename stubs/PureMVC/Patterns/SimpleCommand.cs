// Stand-in for PureMVC (outside framework, not rebuilt): a command run once per notification it is bound to.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class SimpleCommand : Notifier, ICommand
	{
		public virtual void Execute(INotification notification)
		{
		}
	}
}
