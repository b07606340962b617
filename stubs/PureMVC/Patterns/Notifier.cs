// Stand-in for PureMVC (outside framework, not rebuilt): base of commands, mediators and proxies, sending through the facade.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Notifier : INotifier
	{
		protected IFacade Facade
		{
			get { return global::PureMVC.Patterns.Facade.Instance; }
		}

		public virtual void SendNotification(string notificationName)
		{
			Facade.SendNotification(notificationName);
		}

		public virtual void SendNotification(string notificationName, object body)
		{
			Facade.SendNotification(notificationName, body);
		}

		public virtual void SendNotification(string notificationName, object body, string type)
		{
			Facade.SendNotification(notificationName, body, type);
		}
	}
}
