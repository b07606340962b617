// Stand-in for PureMVC (outside framework, not rebuilt): the interfaces of its facade, cores, notifier, commands, mediators and proxies.
using System;
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
	public interface INotification
	{
		string Name { get; }
		object Body { get; set; }
		string Type { get; set; }
	}

	public interface IObserver
	{
		/// <summary>
		/// This is the only member here, while PureMVC's IObserver also has NotifyMethod,
		/// NotifyContext and CompareNotifyContext.
		/// </summary>
		void NotifyObserver(INotification notification);
	}

	public interface INotifier
	{
		void SendNotification(string notificationName);
		void SendNotification(string notificationName, object body);
		void SendNotification(string notificationName, object body, string type);
	}

	public interface ICommand : INotifier
	{
		void Execute(INotification notification);
	}

	public interface IMediator : INotifier
	{
		string MediatorName { get; }
		object ViewComponent { get; set; }
		IList<string> ListNotificationInterests();
		void HandleNotification(INotification notification);
		void OnRegister();
	}

	public interface IProxy : INotifier
	{
		string ProxyName { get; }
		object Data { get; set; }
		void OnRegister();
	}

	public interface IModel
	{
		void RegisterProxy(IProxy proxy);
		IProxy RetrieveProxy(string proxyName);
	}

	public interface IView
	{
		void RegisterObserver(string notificationName, IObserver observer);
		void NotifyObservers(INotification notification);
		void RegisterMediator(IMediator mediator);
		IMediator RetrieveMediator(string mediatorName);
	}

	public interface IController
	{
		void RegisterCommand(string notificationName, Type commandType);
	}

	public interface IFacade : INotifier
	{
		void RegisterProxy(IProxy proxy);
		IProxy RetrieveProxy(string proxyName);
		void RegisterCommand(string notificationName, Type commandType);
		void RegisterMediator(IMediator mediator);
		IMediator RetrieveMediator(string mediatorName);
	}
}
