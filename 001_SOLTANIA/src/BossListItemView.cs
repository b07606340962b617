/*
 * Fills one boss row from a BossItemVO and passes a fight request for that boss up to the
 * enclosing BossListPanelView. SetContent stores the record and sets the avatar, optional border,
 * labels and visibility. Start binds the button, so a later click reads the stored record.
 */
using UnityEngine;

public class BossListItemView : MonoBehaviour {

	public BossItemVO data;
	public UILabel bossLv;
	public UILabel battleCount;
	public UILabel downCount;
	public UILabel bossName;
	public UILabel startTime;
	public EXT_UITiledSprite border;
	public UILabel downCountTitle;
	public UIImageButton btn_battle;
	public Card bossAvatar;
	
	public void SetContent(BossItemVO vo){
		data = vo;
		// The border is hidden first so a repeated call can't keep a border from an earlier boss;
		// it is shown only when card data exists with borderType 1.
		border.gameObject.SetActive(false);
		bossAvatar.setSmallCardId(vo.cardImgID, false);
		GDSProxy gdsp = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
		GDS_CardVO gdsvo = gdsp.gds_GetCard(vo.cardId);
		if(gdsvo != null && gdsvo.borderType == 1){
			border.gameObject.SetActive(true);
			border.spriteName = BorderSpriteName.getSpriteByBorderType2(gdsvo.borderType);
		}
		PrideRo.Utils.SetLabel(bossName, DataStr.getString("boss.name." + vo.bossId));
		PrideRo.Utils.SetLabel(bossLv, vo.level);
		PrideRo.Utils.SetLabel(battleCount, vo.battles);
		// A downCount of "-1" shows the localized undying text instead of a number.
		PrideRo.Utils.SetLabel(downCount, vo.downCount == "-1" ? DataStr.getString("boss.downcount.undying") : vo.downCount);
		PrideRo.Utils.SetLabel(startTime, vo.createTime);		
		// For a dead boss, the fight button, the remaining-defeat count and its title are all
		// hidden.
		btn_battle.gameObject.SetActive(!vo.isDead);
		downCountTitle.gameObject.SetActive(!vo.isDead);
		downCount.gameObject.SetActive(!vo.isDead);
	}
	
	void Awake(){
		
	}
	
	// Use this for initialization
	void Start () {
		PrideRo.Utils.BindButtonClickEvent(btn_battle.gameObject, "OnBattleClick", gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnBattleClick(){
		if(data != null){
			// The click does nothing if no record is set or no BossListPanelView is found among
			// the parents.
			var parentView = NGUITools.FindInParents<BossListPanelView>(gameObject);
			if(parentView != null){
				parentView.FightBoss(data);
			}
		}
	}
}
