/*
 * Shows a special-item ranking with a header, a pooled list of up to 120 rows, a pinned self row
 * and a countdown. setList sizes the header from its text, places the rows beneath it and loads
 * the DownCounting timer. Each update from that timer runs OnBeat to refresh the countdown labels.
 * The rewards button hands the same ranking data to the enclosing ArenaLobby.
 */
using UnityEngine;
using System.Collections.Generic;
using ValnoVia.Core;
using PrideRo;

public class DummyRankingDialog : MonoBehaviour {
	public GameObject go_list;
	public UIDraggablePanel dragPanel;
	public DummyRankingItem itemPrefab;
	
	List<DummyRankingItem> itemList = new List<DummyRankingItem>();
	int nMax = 120;
	
	public GameObject go_myself;
	private DummyRankingItem myself;
	
	public UILabel lb_title;
	public UILabel lb_day;
	public UILabel lb_downcount;
	public UILabel lb_desc;
	public UISprite sp_bg;
	
	public DownCounting go_timer;
	public GameObject  go_header;
	
	public ArenaRankingListVO data;   
	public const string AC_SHOW_DUMMY_REWARDS = "ac_show_dummy_rewards";
	
	void Awake(){
		myself = Instantiate(itemPrefab) as DummyRankingItem;
		myself.transform.parent = go_myself.transform;
		myself.transform.localPosition = new Vector3(5, 0, -1);
		myself.transform.localScale = Vector3.one;
		
		myself.btn_view.gameObject.SetActive(false);
		
		for( int i =0; i < nMax;i++){
			DummyRankingItem item = Instantiate( itemPrefab) as DummyRankingItem;
			item.transform.parent = go_list.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			itemList.Add(item);
		}
		
		// Subscribed once here, so every timer update relabels the countdown for the life of the
		// dialog.
		go_timer.updateHandler += this.OnBeat;
	}
	
	void OnEnable(){
		MainContainer.ShowScreenMask (true, false, false, null, null, 0.6f);
	}
	
	void OnDisable(){
		MainContainer.ShowScreenMask (false, false, false, null, null, 0.6f);
	}
	
	public float SetHeader(int itemId){
		Utils.SetLabel(lb_title, DataStr.getString("dummyitem.ladder." + itemId));
		Utils.SetLabel(lb_desc, DataStr.getString("dummyitem.desc." + itemId));
		
		// The background height is the header text bounds plus 50, with a minimum of 150. Text 80
		// units tall gives 150, and 155 is returned as the offset of the first row.
		float height = NGUIMath.CalculateRelativeWidgetBounds(go_header.transform).size.y + 50;
		float h = Mathf.Max(150, height);
		Vector3 v =  sp_bg.transform.localScale;
		sp_bg.transform.localScale = new Vector3(v.x, h, 1);
		
		return h + 5;
	}
	
	public void SetDowncount(int downCount) {
		// Splits the seconds into whole days and the rest. For example, 90000 s gives 1 day plus
		// 3600 s for ts2HMS.
		string day = (downCount / (24 * 3600)) + DataStr.getString("arena.listitem.downcount.day");
		int h = downCount % (24 * 3600);
		Utils.SetLabel(lb_downcount, Utils.ts2HMS(h));
		Utils.SetLabel(lb_day, day);
	}
	
	public void setList(ArenaRankingListVO avo) {
		data = avo;
		gameObject.SetActive(true);

		float height = SetHeader(avo.specialItemId);
		
		int count = avo.result.Count;
		int total = Mathf.Min(count, nMax);
		for(int i =0; i < nMax;++i){
			if( i < total) { 
				itemList[i].SetContent(avo.result[i], string.Empty, -1);
				itemList[i].SetIcon(avo.specialItemId);
				// Rows start below the returned header height and are spaced 63 units apart.
				itemList[i].transform.localPosition = new Vector3(0, -height - i * 63, -1);
			}
			itemList[i].gameObject.SetActive(i < total);
		}
		myself.SetContent(avo.self, string.Empty, -1);
		myself.SetIcon(avo.specialItemId);
		
		//downcount
		
		go_timer.timeSecs = avo.specialItemCountdown;
		
		// Called directly so the labels show the new countdown before the timer's first update.
		OnBeat(null, null); // refresh first
		
		dragPanel.ResetPosition();
	}
	
	public void onCloseClick(){
		gameObject.SetActive(false);
	}
	
	public void OnRewardsClick(){

		ArenaLobby lobby = NGUITools.FindInParents<ArenaLobby>(gameObject);
		// Without an ArenaLobby ancestor, the click does nothing and the dialog stays open.
		if(lobby != null)
		{
			gameObject.SetActive(false);
			lobby.ShowDummyReards(this.data);
		}
	}
	
	public void OnBeat(object sender, SimpleEventArgs args) {
		string day = (go_timer.timeSecs / 3600 / 24) + DataStr.getString("arena.listitem.downcount.day");
		Utils.SetLabel(lb_downcount, go_timer.GetFormatTimer());
		Utils.SetLabel(lb_day, day);
	}
}
