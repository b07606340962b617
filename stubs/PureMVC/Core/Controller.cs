// Stand-in for PureMVC (outside framework, not rebuilt): the controller core, running a new command of the bound type for each notification.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Core
{
	public class Controller : IController
	{
		protected static volatile IController m_instance;
		protected static readonly object m_staticSyncRoot = new object();
		protected IView m_view;
		protected readonly Dictionary<string, Type> m_commandMap = new Dictionary<string, Type>();

		protected Controller()
		{
			InitializeController();
		}

		public static IController Instance
		{
			get
			{
				if (m_instance == null)
					lock (m_staticSyncRoot)
						if (m_instance == null) m_instance = new Controller();
				return m_instance;
			}
		}

		protected virtual void InitializeController()
		{
			m_view = View.Instance;
		}

		public virtual void RegisterCommand(string notificationName, Type commandType)
		{
			lock (m_commandMap)
			{
				if (!m_commandMap.ContainsKey(notificationName))
					m_view.RegisterObserver(notificationName, new PureMVC.Observer.Observer(ExecuteCommand));
				m_commandMap[notificationName] = commandType;
			}
		}

		public virtual void ExecuteCommand(INotification notification)
		{
			Type commandType;
			lock (m_commandMap)
				if (!m_commandMap.TryGetValue(notification.Name, out commandType))
					return;
			// A type that is not an ICommand throws InvalidCastException here, while PureMVC's
			// controller skips it without executing anything.
			ICommand command = (ICommand)Activator.CreateInstance(commandType);
			command.Execute(notification);
		}
	}
}
