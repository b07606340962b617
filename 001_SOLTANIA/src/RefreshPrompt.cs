/*
 * Handles the dialog for refreshing the arena's rivals. ShowDlg checks the refresh state:
 * refreshTime -1 shows tip 1, an elapsed cooldown closes the dialog and asks for a free refresh at
 * once, and otherwise a countdown starts with tip 2 and the gem cost. Each timer beat redraws the
 * tip and switches to tip 3 once the time reaches zero. The refresh button tells the handler
 * whether the refresh is free.
 */
using UnityEngine;
using System;
using ValnoVia.Core;

public class RefreshPrompt : MonoBehaviour 
{
	private SmallArenaVO data;
	public UILabel lb_desc;
	public UILabel lb_gemsNum;
	public UIImageButton btn_refresh;
	public GameObject btn_close;

	public DownCounting go_timer;

	public IActionHandler actionHandler;

	private void OnEnable()
	{
		MainContainer.ShowScreenMask(true, false, false);
	}
	
	private void OnDisable()
	{
		MainContainer.ShowScreenMask(false, false, false);
	}

	private void Awake()
	{
        PrideRo.Utils.BindButtonClickEvent(btn_refresh.gameObject, "OnRefreshClick", gameObject);
        PrideRo.Utils.BindButtonClickEvent(btn_close.gameObject, "OnCloseClick", gameObject);
        go_timer.updateHandler += OnBeat;
	}

	public void ShowDlg(SmallArenaVO vo)
	{
		data = vo;
		gameObject.SetActive(true);
		if (vo.refreshTime == -1)
		{
			ShowTip(1);
			return;
		}

		int timestamp 	=  PrideRo.Utils.ToUnixTime(DateTime.Now);
		// For example, now = 1000, vo.timestamp = 900 and refreshTime = 300 give a gap of 100, so
		// the timer is set to 200 seconds.
		int gap 		=  timestamp - vo.timestamp;
		if (gap >= vo.refreshTime)
		{
            this.gameObject.SetActive(false);
			actionHandler.handleAction("ac_refresh_player", true, this);
			return;
		}

		go_timer.timeSecs = vo.refreshTime - gap ;
		ShowTip(2);
	}

	private void ShowTip(int tipId)
	{
		string dec = DataStr.getString("Arena.refresh.tip." + tipId, go_timer.GetFormatTimer());
		PrideRo.Utils.SetLabel(lb_desc, dec);
		// The gem cost shows only while the countdown runs (tip 2); tips 1 and 3 show 0.
		PrideRo.Utils.SetLabel(lb_gemsNum, tipId == 2? data.refreshGems : 0);
	}

	public void OnBeat(object sender, SimpleEventArgs args)
	{
		int tipId = go_timer.timeSecs > 0 ? 2 : 3;
		ShowTip(tipId);	
	}

	private void OnRefreshClick()
	{
        this.gameObject.SetActive(false);
        // The refresh counts as free once the countdown has reached zero; otherwise the handler
        // must charge gems.
        actionHandler.handleAction("ac_refresh_player", go_timer.timeSecs <= 0, this);
        
	}
	
    private void OnCloseClick()
    {
        this.gameObject.SetActive(false);
    }
}
