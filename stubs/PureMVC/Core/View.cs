// Stand-in for PureMVC (outside framework, not rebuilt): the view core, keeping mediators by name and observers by notification name.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Core
{
	public class View : IView
	{
		protected static volatile IView m_instance;
		protected static readonly object m_staticSyncRoot = new object();
		protected readonly Dictionary<string, IMediator> m_mediatorMap = new Dictionary<string, IMediator>();
		protected readonly Dictionary<string, List<IObserver>> m_observerMap = new Dictionary<string, List<IObserver>>();

		protected View()
		{
			InitializeView();
		}

		public static IView Instance
		{
			get
			{
				if (m_instance == null)
					lock (m_staticSyncRoot)
						if (m_instance == null) m_instance = new View();
				return m_instance;
			}
		}

		protected virtual void InitializeView()
		{
		}

		public virtual void RegisterObserver(string notificationName, IObserver observer)
		{
			lock (m_observerMap)
			{
				List<IObserver> list;
				if (!m_observerMap.TryGetValue(notificationName, out list))
					m_observerMap[notificationName] = list = new List<IObserver>();
				list.Add(observer);
			}
		}

		public virtual void NotifyObservers(INotification notification)
		{
			IObserver[] observers;
			lock (m_observerMap)
			{
				List<IObserver> list;
				if (!m_observerMap.TryGetValue(notification.Name, out list))
					return;
				// A copy, as observers may register or leave while being notified.
				observers = list.ToArray();
			}
			foreach (IObserver observer in observers)
				observer.NotifyObserver(notification);
		}

		public virtual void RegisterMediator(IMediator mediator)
		{
			lock (m_mediatorMap)
			{
				if (m_mediatorMap.ContainsKey(mediator.MediatorName))
					return;
				m_mediatorMap[mediator.MediatorName] = mediator;
			}
			IList<string> interests = mediator.ListNotificationInterests();
			// A null interest list is tolerated here, while PureMVC reads its Count directly and
			// would throw.
			if (interests != null)
			{
				IObserver observer = new PureMVC.Observer.Observer(mediator.HandleNotification);
				foreach (string name in interests)
					RegisterObserver(name, observer);
			}
			mediator.OnRegister();
		}

		public virtual IMediator RetrieveMediator(string mediatorName)
		{
			IMediator mediator;
			lock (m_mediatorMap)
				m_mediatorMap.TryGetValue(mediatorName, out mediator);
			return mediator;
		}
	}
}
