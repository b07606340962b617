// Stand-in for PureMVC (outside framework, not rebuilt): a mediator between a view component and the notifications it is interested in.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Mediator : Notifier, IMediator
	{
		public const string NAME = "Mediator";
		protected string m_mediatorName;
		protected object m_viewComponent;

		public Mediator() : this(NAME, null)
		{
		}

		public Mediator(string mediatorName) : this(mediatorName, null)
		{
		}

		public Mediator(string mediatorName, object viewComponent)
		{
			m_mediatorName = mediatorName ?? NAME;
			m_viewComponent = viewComponent;
		}

		public virtual string MediatorName
		{
			get { return m_mediatorName; }
		}

		public virtual object ViewComponent
		{
			get { return m_viewComponent; }
			set { m_viewComponent = value; }
		}

		public virtual IList<string> ListNotificationInterests()
		{
			return new List<string>();
		}

		public virtual void HandleNotification(INotification notification)
		{
		}

		public virtual void OnRegister()
		{
		}
	}
}
