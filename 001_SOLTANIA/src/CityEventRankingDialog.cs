/*
 * Shows a city-event leaderboard that switches between a solo player ranking and an alliance
 * ranking, reusing a fixed pool of rows built once in Awake. setList stores whichever list object
 * it gets and refills the rows from the list that bSoloList selects. The toggle handlers flip that
 * flag and call setList again. leadertype, read from QuestProxy on each setList, locks the dialog
 * to one side. isFirst makes the first alliance view ask for its data by notification instead of
 * drawing.
 */
using UnityEngine;
using ValnoVia.Core;
using System.Collections.Generic;

public class CityEventRankingDialog : MonoBehaviour{
	public IActionHandler actionHandler;
	public GameObject go_list;
	public UIDraggablePanel dragPanel;
	public PlayerRankingItem itemPrefab;
	public ToggleButton soloBtn;
	public ToggleButton alliacneBtn;
	private bool isFirst;
	public bool hasParentDialog;
	
	List<PlayerRankingItem> itemList = new List<PlayerRankingItem>();
	/// <summary>
	/// Caps the row pool, so entries past the 120th in any list are never shown.
	/// </summary>
	int nMax = 120;
	
	public GameObject go_myself;
	private PlayerRankingItem myself;

	private ArenaRankingListVO arenaRankData;
	private CityEventAllianceLeaderBoardVO  mData;
	private bool bSoloList=true;
	
	private QuestProxy proxy;
	
	int leadertype;
	
	void Awake(){
		
		myself = Instantiate(itemPrefab) as PlayerRankingItem;
		myself.transform.parent = go_myself.transform;
		myself.transform.localPosition = new Vector3(5, 0, -1);
		myself.transform.localScale = Vector3.one;
		
		myself.btn_view.gameObject.SetActive(false);
		
		// Every row is created up front and stacked 63 units apart. The second, fourth and later
		// even positions get a transparent background to stripe the list.
		for( int i =0; i < nMax;i++){
			PlayerRankingItem item = Instantiate( itemPrefab) as PlayerRankingItem;
			item.actionHander = actionHandler;
			item.transform.parent = go_list.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0, -i * 63, -1);
			itemList.Add(item);
			
			if( (i + 1) % 2 == 0) {
				item.bg.alpha = 0;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	
	void OnEnable(){
		// A dialog with a parent skips the screen mask and the offer-tool toggle and leaves both
		// to the enclosing dialog.
		if( !hasParentDialog){
			MainContainer.ShowScreenMask (true, false, false, null, null, 0.6f);
			ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view",false);
		}
	}
	
	void OnDisable(){
		if( !hasParentDialog){
			isFirst=false;
			MainContainer.ShowScreenMask (false, false, false, null, null, 0.6f);
			ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view",true);
		}
	}

	public void setList(object avo, string type = ""){
		gameObject.SetActive(true);
		proxy = PureMVC.Patterns.Facade.Instance.RetrieveProxy("QuestProxy") as QuestProxy;
		leadertype = proxy.areaListVO.extraCityDetails.type;//0,1

		// For an alliance-only event, the first call switches to the alliance tab, which sets
		// isFirst and sends the leaderboard request. Drawing then goes on with whatever avo was
		// passed.
		if (leadertype == 1 && !isFirst) {
			OnAllianceButtonClick();
			soloBtn.isChecked = false;
			alliacneBtn.isChecked = true;
		} 
		if (avo == null || leadertype==1 && !isFirst) {
			return;
		}
		if (avo is ArenaRankingListVO) {
			arenaRankData = avo as ArenaRankingListVO;
		} else if (avo is CityEventAllianceLeaderBoardVO) {
			mData = avo as CityEventAllianceLeaderBoardVO;
		}
		// Solo mode counts the player results. Alliance mode counts guildresult when mData has one
		// and is 0 otherwise. For example, 150 solo results give a total of 120.
		int count = 0;
		if (arenaRankData.result != null) {
			count = bSoloList ? arenaRankData.result.Count : 0;
		}
		if (mData!=null && mData.guildresult != null) {
			count = bSoloList ? (arenaRankData.result != null ? arenaRankData.result.Count : 0) : mData.guildresult.Count;
		} 
		int total = Mathf.Min(count, nMax);
		int arnaID = arenaRankData.scoreId;
		// Rows past the total are hidden rather than destroyed, so a shorter list later reuses the
		// same pool.
		for (int i=0; i < nMax; ++i) {
			if (i < total) {
				if (bSoloList && arenaRankData.result != null) {
					itemList[i].SetContent(arenaRankData.result[i], type, arnaID);
				} else if (mData.guildresult != null) {
					itemList[i].SetContent(mData.guildresult[i], type, arnaID);
				}
			}
			
			if ((i + 1) % 2 == 0) {
				itemList[i].bg.alpha = 0;
			}
			
			itemList[i].gameObject.SetActive(i < total);
		}
		// The pinned self row shows the player's own entry in solo mode, or the alliance selfRank
		// otherwise.
		if (bSoloList) {
			myself.SetContent(arenaRankData.self, type, arnaID);
		} else if (mData != null) {
			myself.SetContent(mData.selfRank, type, arnaID);
		}
		dragPanel.ResetPosition();
	}
	
	public void OnSoloButtonClick(){
		if (leadertype == 1) {
			alliacneBtn.isChecked = true;
			return;
		} 
		bSoloList = true;
		setList(this.arenaRankData);
	}
	public void OnAllianceButtonClick(){
		if (leadertype == 0) {
			soloBtn.isChecked = true;
			return;
		} 
		bSoloList = false;
		// Only the first alliance click sends the fetch. OnDisable clears isFirst when there is no
		// parent dialog, so reopening fetches again.
		if (!isFirst) {
			isFirst=true;
			//fetch alliacne
			ApplicationFacade.Instance.SendNotification("get_city_event_allicne_leaderboard");
		} else if (this.mData != null) {
			setList(this.mData);
		}
	}
	/// <summary>
	/// Closing resets to the solo tab, so the next open starts there.
	/// </summary>
	public void onCloseClick(){
		bSoloList = true;
		soloBtn.isChecked = true;
		gameObject.SetActive(false);
	}
}
