/*
 * Runs the collection module through notifications. A ShowCollection notification pushes the
 * module and passes the CollectionListVO body to the panel view, and a data refresh asks DeckProxy
 * for the collection. Entering the module records in PlayerPrefsProxy that the collection has been
 * visited and sets the deck background.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;

public class CollectionMediator : ModuleMediator
{
	public new CollectionPanelView innerView
	{
		get
		{
			return base.ViewComponent as CollectionPanelView;
		}
	}

	public new const string NAME = "CollectionMediator";

	private bool bShowAppIRater;

	public CollectionMediator(CollectionPanelView view) : base("CollectionMediator", view)
	{
	}

	public override string GetModuleName()
	{
		return "module_collection";
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		playerPrefsProxy.IsCollectionEntered = true;
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("ShowCollection");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		string name = notification.Name;
		if (name != null && name == "ShowCollection")
		{
			// Read before Push, so the view learns whether the module was inactive when the data
			// arrived.
			bool flag = !base.isActive;
			base.Push(false, true);
			this.innerView.SetContent(notification.Body as CollectionListVO, flag);
		}
	}

	public override bool NeedRefreshWhenGoBack(string fromModule)
	{
		// Refreshes on return from any other module, but not when coming back from the collection
		// itself.
		return fromModule != "module_collection";
	}

	public override void DoRefreshData()
	{
		DeckProxy deckProxy = base.Facade.RetrieveProxy("DeckProxy") as DeckProxy;
		deckProxy.GetCollection();
	}

	private GalleryProxy GetProxy()
	{
		return base.Facade.RetrieveProxy("GallaryProxy") as GalleryProxy;
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}
}
