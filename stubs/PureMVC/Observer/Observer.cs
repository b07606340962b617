// Stand-in for PureMVC (outside framework, not rebuilt): an observer hands each notification to its method.
using System;
using PureMVC.Interfaces;

namespace PureMVC.Observer
{
	public class Observer : IObserver
	{
		private readonly Action<INotification> m_notifyMethod;

		public Observer(Action<INotification> notifyMethod)
		{
			m_notifyMethod = notifyMethod;
		}

		public void NotifyObserver(INotification notification)
		{
			m_notifyMethod(notification);
		}
	}
}
