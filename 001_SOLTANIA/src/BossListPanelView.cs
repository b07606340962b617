/*
 * Builds the scrolling boss list from a BossListVO, one row per boss, and relays a row's fight
 * request to bossFightHandler subscribers. Awake caches the scroll list and tween that OnEnable
 * and SetContent rely on.
 */
using UnityEngine;

public class BossListPanelView : MonoBehaviour {
	
	private BossListVO data;
	public BossListItemView bossListItemPrefab;
	public UITexture bgUt;
	private DScrollList scrollList;
	private TweenPosition aniPosition;
	public ArenaTopInfo topInfo;
	public event System.EventHandler<SimpleEventArgs> bossFightHandler;
	
	void Awake(){
		scrollList = GetComponentInChildren<DScrollList>();
		scrollList.itemSpace = 5;
		aniPosition = GetComponentInChildren<TweenPosition>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable(){
		// On each enable, the slide-in tween replays from its start and the list is rebuilt from
		// the last stored data.
		aniPosition.ResetToBegin();
		aniPosition.Play(true);
		if(data != null){
			SetContent(data);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetContent(BossListVO vo){
		data = vo;
		// Old rows are cleared before rebuilding so repeated calls don't duplicate bosses.
		scrollList.RemoveAll();
		var bossNum = vo.bossList != null ? vo.bossList.Length : 0;
		int i = 0;
		for (i = 0; i < bossNum; i++) 
		{
			BossListItemView itemView = Instantiate(bossListItemPrefab) as BossListItemView;
			scrollList.AddItem((itemView.gameObject));
			itemView.SetContent(vo.bossList[i]);
		}
		UpdateTop();
	}
	
	private void UpdateTop(){
		topInfo.SetContent();
	}
	
	public void FightBoss(BossItemVO data){
		if(bossFightHandler != null){
			bossFightHandler(this, new SimpleEventArgs(data));
		}
	}
}
