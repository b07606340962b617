/*
 * Ban and timed-block dialog that dims the screen while enabled and fills its text from a server
 * response code. For code 3002 it shows a DownCounting timer, sets its seconds and updates the
 * labels on every beat. endHandler is raised when the count reaches zero. Any other code shows the
 * ban text without a timer.
 */
using UnityEngine;
using PrideRo;
using System;

public class UserBanDialogView : MonoBehaviour {
	public UILabel lb_desc;
	public UILabel lb_day;
	public UILabel lb_hms;
	public DownCounting go_timer;

    public event EventHandler<SimpleEventArgs> endHandler;

	private void Awake(){
		// Subscribed once in Awake, so OnBeat runs on each timer update for the dialog's whole
		// life.
		go_timer.updateHandler += OnBeat;
	}

	private void OnEnable( ){
		MainContainer.ShowScreenMask( true , false , false );
	}

	private void OnDisable( ){
		MainContainer.ShowScreenMask( false , false , false );
	}

	public void SetContent( BaseVO vo ){
		go_timer.gameObject.SetActive( vo.code == 3002 ) ;

		string key = vo.code == 3002 ? "common.suspend.info" : "common.ban.info" ;
		string str = DataStr.getString( key ) ;
		// When the lookup returns a string starting with "@_", the local string for the same key
		// is used.
		if( str.StartsWith("@_") ){
			str = DataStr.getLocalString( key ) ;
		}

        Utils.SetLabel( lb_desc , str );
		if( vo.code == 3002 ){
            go_timer.timeSecs = vo.extra.banDownCount;
			UpdateDowncount();
		}
	}
	
	public void OnBeat(object sender , SimpleEventArgs args ){
		UpdateDowncount();
		
		// Fires once the count reaches exactly 0 and only if someone listens.
		if(go_timer.timeSecs == 0 && endHandler != null  ){
            endHandler(this , null ) ;
		}
	}

	private void UpdateDowncount(){
		
		Utils.SetLabel( lb_hms , go_timer.GetFormatTimer() ) ;
        // Whole days by integer division: 200000 s gives 55 hours, then 2 days.
        Utils.SetLabel(lb_day, go_timer.timeSecs / 3600 / 24);

    }
}
