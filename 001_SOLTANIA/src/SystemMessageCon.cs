/*
 * Shows a paged list of system messages with a live countdown, an action button and a new mark.
 * setMessageList stores the list and the time it arrived; show(true) returns to the first page and
 * draws it, and the arrow handlers move one page within bounds. Drawing a page marks that message
 * as read and logs a view event only for a message not read before. Opening and closing are
 * reported to the action handler.
 */
using UnityEngine;
using System.Collections.Generic;
using ValnoVia.Core;

public class SystemMessageCon : MonoBehaviour
{
	public const string AC_CLOSE = "close";
	
	private IActionHandler _handler;
	public IActionHandler actionHandler {
		set { _handler = value; }
		get { return _handler; }
	}

    /// <summary>
    /// Static, so it is shared by every instance. onClose sets it to false.
    /// </summary>
    public static bool userOpenStatus = true;

	private SystemMessageListVO data_;

	public void setMessageList(SystemMessageListVO vo)
	{
		data_ = vo;
		// Countdowns run from this moment. For example, a leftTime of 100 seen 30 seconds after
		// the list arrived shows 70, and it stops at 0.
		updateTime = Time.realtimeSinceStartup;
	}

	float updateTime;

    public UILabel title;
    public UILabel content;
    public UILabel countDown;
    public UILabel buttonText;
    public GameObject newMark;

	int currIndex;

	public void UpdateInfo()
	{
		if (data_ == null  || data_.msg == null || data_.msg.Length == 0)
			return;

        dragPanel.ResetPosition();

		SystemMessageVO vo = data_.msg[currIndex];

		title.text = vo.title;
        content.text = vo.body;
		countDown.text = ABP.ComputeTimeString(vo.leftTime);
        // A negative leftTime hides the countdown.
        countDown.gameObject.SetActive(vo.leftTime >= 0);

        currPage.text = ((currIndex+1) + " / " + data_.msg.Length);

        dragPanel.ResetPosition();

        PlayerPrefsProxy ppp = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;

        // The read status is checked before the message is marked read, so the view log fires only
        // once per message.
        bool isMsgReaded = ppp.SystemMsgReadStatus(vo.id.ToString());

        newMark.SetActive(!isMsgReaded);

        if(!isMsgReaded)
        {
            ApplicationProxy ap = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
            ap.SendCommonBILog("System_Message_View", new Dictionary<string,string>() {{"ID", vo.id.ToString()}});
        }

        ppp.SystemMsgAddReaded(vo.id.ToString(), data_);
	}

	public void Update()
	{
		if (data_ == null || data_.msg == null || data_.msg.Length == 0)
			return;

		SystemMessageVO vo = data_.msg[currIndex];

		int currLeftTime = vo.leftTime - (int)(Time.realtimeSinceStartup - updateTime);

		if (currLeftTime < 0) currLeftTime = 0;

		countDown.text = ABP.ComputeTimeString(currLeftTime);
	}

	public void OnLeftClick()
	{
		currIndex--;

		// Clamping keeps Left at the first page and Right at the last.
		currIndex = Mathf.Clamp(currIndex, 0, data_.msg.Length - 1);

		UpdateInfo();
	}

	public void OnRightClick()
	{
		currIndex++;

		currIndex = Mathf.Clamp(currIndex, 0, data_.msg.Length - 1);

		UpdateInfo();
	}


	public void OnButtonClick()
	{
		SystemMessageVO vo = data_.msg[currIndex];

        ApplicationProxy ap = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;

        ap.SendCommonBILog("System_Message_Click", new Dictionary<string,string>() {{"ID", vo.id.ToString()}});

		// Any other target type only logs the click.
		switch(vo.targetType)
		{
		case "url":
			Application.OpenURL(vo.targetDetail);
			break;
		case "button":
            ApplicationFacade.Instance.SendNotification("sideBarClick", vo.targetDetail);
			break;
		}
	}

	public void show( bool show )
	{
		if ( show )
		{
			// Nothing opens when there is no list or hasMsgs is false.
			if (data_ == null || data_.hasMsgs == false)
			{
				return;
			}
			gameObject.SetActive(true);

            currIndex = 0;
            UpdateInfo();


			if ( actionHandler != null )
			{
				actionHandler.handleAction( "OpenSystemMsg", data_, this.gameObject );
			}
		}
		else
		{
			gameObject.SetActive(false);
			if ( actionHandler != null )
			{
				actionHandler.handleAction( "CloseSystemMsg", data_, this.gameObject );
			}
		}
	}


    public UILabel currPage;

    public void onClose(){
        userOpenStatus = false;
		show( false );

	}

    public UIDraggablePanel dragPanel;
}
