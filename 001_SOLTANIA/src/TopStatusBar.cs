/*
 * Top bar of status components looked up by EStatusComponentID. SetStatusValue shows and fills a
 * component, SetClickResponse sets its click callback, and Hide and HideAll deactivate them. Awake
 * wires the home trigger and two optional click targets, and each target shows an OK-only
 * confirmation with a localized text.
 */
using UnityEngine;

public class TopStatusBar : MonoBehaviour
{
	public UIEventListener GoHomeTrigger;
	public TopStatusBarComponent[] StatusComponents;


	public GameObject clicked1;
	public GameObject clicked2;

	
	void Awake()
	{
		if (GoHomeTrigger != null)
		{
			GoHomeTrigger.onClick = GoHome;
		}

		if (clicked1 != null) {
			UIEventListener.Get(clicked1).onClick = OnClick1;
		}
		if (clicked2 != null) {
			UIEventListener.Get(clicked2).onClick = OnClick2;
		}



	}

	void OnEnable()
	{
	}

	void Start ()
	{
		
	}

	
	void GoHome(GameObject obj)
	{
		// The top of the module stack is read on each click. Going home is skipped while the card
		// browser or notification item browser is on top.
		var ms = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
		string moduleName = ms.PeekModule();
		if (moduleName != "module_card_browser" && moduleName != "notification_item_browser")
		{
			ApplicationFacade.Instance.SendNotification("menu_option_go_home");
		}
	}

	public void SetStatusValue(EStatusComponentID ID, object[] args = null)
	{
        // Only the first component with the ID is shown and set, while Hide deactivates every
        // match.
        foreach (TopStatusBarComponent c in StatusComponents)
        {
            if (c.ID == ID)
            {
                c.gameObject.SetActive(true);
                // Null args becomes a one-element array holding null, so Set always gets at least
                // one element.
                if (args == null)
                {
                    c.Set(new object[1]);
                }
                else
                {
                    c.Set(args);
                }
                break;
            }
        }
	}

    public void SetClickResponse(EStatusComponentID ID, OnTopBarClickedDelegate cb)
    {
        foreach (TopStatusBarComponent c in StatusComponents)
        {
            if (c.ID == ID)
            {
                // Only the first component with the ID gets the callback, and it replaces any
                // earlier one.
                c.OnComponentClicked = cb;
                break;
            }
        }
    }

	public void Hide(EStatusComponentID ID)
	{
		foreach(TopStatusBarComponent c in StatusComponents)
		{
			if(c.ID == ID)
			{
				c.gameObject.SetActive(false);
			}
		}
	}

	public void HideAll()
	{
		foreach(TopStatusBarComponent c in StatusComponents)
		{
			c.gameObject.SetActive(false);
		}
	}
	
	public void OnClick1(GameObject obj)
	{
		ConfirmationVO data = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"), string.Empty, ConfirmationVO.BUTTON_OK, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation", data);

	}
	
	public void OnClick2(GameObject obj)
	{
		ConfirmationVO data = new ConfirmationVO(DataStr.getString("chrome.card.confirmation"), string.Empty, ConfirmationVO.BUTTON_OK, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation", data);
	}


}
