/*
 * Drives the guild crest editor: it fills style, emblem and color pickers from GuildProxy data,
 * lets the player pick or randomize each part, and previews the result on crestItem. A pick
 * arrives through CrestStyleItemClicked, EmblemItemClick or ColorChoosed, which write the id into
 * crestItem and then call UpdateSaveButtonState to refresh the premium price and enable Save only
 * when the preview differs from preCS. CrestType chooses between a non-premium-only catalog (0)
 * and the full catalog (1); each crest toggle sets it and rebuilds the pickers from guildVO. Save,
 * close and cheer-background clicks are forwarded as action strings to actionHandler, which must
 * be assigned before any of those clicks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValnoVia.Core;

public class GuildEditCrestView : MonoBehaviour {
	/// <summary>
	/// Action names passed to actionHandler.handleAction with this view as sender.
	/// </summary>
	public const string AC_SAVE_BTN_CLICKED = "action_save_btn_clicked";
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";
	public const string AC_CHEER_BG_CLICKED = "action_cheer_bg_clicked";

	public IActionHandler actionHandler;

	public GameObject closeBtn;
	public OTA_Crest crestItem;
	public UIImageButton saveBtn;
	public GameObject randomBtn;
	public CrestColorButton baseColBtn;
	public CrestColorButton primaryColBtn;
	public CrestColorPopupWnd baseColPopupWnd;
	public CrestColorPopupWnd primaryColPopupWnd;
	public CrestStyleItem styleItemPrefab;
	public UIDraggablePanel styleDragPanel;
	public UIPanel stylePanel;	
	public UIGrid styleGrid;
	public List<CrestStyleItem> styleList;
	private GDS_CrestStyle choosedStyleVO;
	public GameObject styleAnim;

	public CrestEmblemItem emblemPrefab;
	public UIPanel camelotEmblemPanel;
	public UIDraggablePanel camelotEmblemDragPanel;
	public UIGrid camelotEmblemGrid;
	public List<CrestEmblemItem> camelotEmblemList;

	public UIDraggablePanel duridEmblemDragPanel;
	public UIGrid duridEmblemGrid;
	public List<CrestEmblemItem> duridEmblemList;
	public UIDraggablePanel bossEmblemDragPanel;
	public UIGrid bossEmblemGrid;
	public List<CrestEmblemItem> bossEmblemList;
	private GDS_CrestEmblem choosedEmblemVO;

	/// <summary>
	/// Which color popup is open; every click handler leaves at most one of them true, because
	/// opening one clears the other.
	/// </summary>
	private bool bBaseColBtnChoosed = false;
	private bool bPrimaryColBtnChoosed = false;
	
	public GameObject bgCollider;
	public GameObject moneyItem;
	public UILabel moneyCount;
	
	/// <summary>
	/// A separate copy of the guild's saved crest, taken in SetContent on non-first-time opens, so
	/// later edits made through crestItem do not change it.
	/// </summary>
	public CrestSetting basicCS;			// 用作记忆

	/// <summary>
	/// 0 lists only non-premium styles and emblems; 1 lists all of them and turns on dragging in
	/// the pickers.
	/// </summary>
	private int CrestType = 0;

	private GuildVO guildVO;
	
	/// <summary>
	/// The setting handed to crestItem; crestItem keeps this reference, so its id setters edit this
	/// object in place.
	/// </summary>
	private CrestSetting cs =new CrestSetting();
	/// <summary>
	/// Baseline for the Save button: Save is enabled only while crestItem's setting differs from
	/// it. This class only reads it.
	/// </summary>
	public CrestSetting preCS = new CrestSetting();

	public GameObject premiumCrest;
	public GameObject basicCrest;

	public GameObject cheeckBG;
	public GuildCrestCheer cheer;

	public EXT_UITexture editCrestItem;
	public EXT_UITexture crestDummy;

	public UILabel premiumTipLabel;

	// Use this for initialization
	void Start () {
		// Click handlers are attached here, so the buttons react only after Start; the price
		// display starts hidden until a premium crest is previewed.
		UIEventListener.Get(this.saveBtn.gameObject).onClick = OnSaveBtnClicked;
		UIEventListener.Get(closeBtn).onClick = OnCloseClicked;
		UIEventListener.Get(randomBtn).onClick = OnRndBtnClicked;
		
		UIEventListener.Get(baseColBtn.gameObject).onClick = OnBaseColBtnClicked;
		UIEventListener.Get(primaryColBtn.gameObject).onClick = OnPrimayBtnClicked;
		UIEventListener.Get(bgCollider).onClick = OnBGColliderClicked;

		UIEventListener.Get(cheeckBG).onClick = OnCheerBGColliderClicked;

		moneyItem.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable()
    {
		editCrestItem.setTexturePath("Item/14",false);
		crestDummy.setTexturePath("Texture/Guild/CrestBase", false);
    }

	void OnDisable()
	{
		// Hides both color popups whenever the view is disabled.
		baseColPopupWnd.gameObject.SetActive(false);
		primaryColPopupWnd.gameObject.SetActive(false);
	}

	/// <summary>
	/// DestroyImmediate removes the old items now rather than at frame end, so the grids hold only
	/// the new children when SetGDSControlsContent refills them in the same call. Null entries left
	/// by items destroyed elsewhere are skipped.
	/// </summary>
	public void ClearAllList()
	{
		foreach (CrestStyleItem item in styleList) {
			if(item != null) {
				DestroyImmediate(item.gameObject);
			}
		}
		styleList.Clear();

		foreach (CrestEmblemItem item in camelotEmblemList) {
			if(item != null) {
				DestroyImmediate(item.gameObject);
			}
		}
		camelotEmblemList.Clear();

		if (baseColPopupWnd != null) {
			baseColPopupWnd.ClearColorTints();
		}
		if (primaryColPopupWnd != null) {
			primaryColPopupWnd.ClearColorTints();
		}
	}

	/// <summary>
	/// Rebuilds the style and emblem pickers and the color controls for the current CrestType,
	/// marking the entries that match vo's saved crest as chosen. Passing bFirstTime forces
	/// CrestType back to 0 first.
	/// </summary>
	public void SetGDSControlsContent(GuildVO vo, bool bFirstTime = false)
	{
		ClearAllList();

		if (bFirstTime) 
			CrestType = 0;

		// Resets the style list's clip and scroll position to the start, so the rebuilt list is
		// not shown at the previous scroll offset.
		stylePanel.clipRange = new Vector4(0, 0, stylePanel.clipRange.z, stylePanel.clipRange.w);
		styleDragPanel.transform.localPosition = new Vector3(0, 0, styleDragPanel.transform.localPosition.z);

		#region style group

		foreach(GDS_CrestStyle styleVO in GuildProxy.CrestStyle)
		{	
			// Parsed as (CrestType == 0 && !IsPremium) || CrestType == 1: with CrestType 0 a
			// premium style is skipped, with 1 every style is added, and any other value adds
			// nothing.
			if (CrestType == 0 && !styleVO.IsPremium || CrestType == 1) {
				CrestStyleItem item = Instantiate(styleItemPrefab) as CrestStyleItem;
				item.gameObject.transform.parent = styleGrid.gameObject.transform;
				item.gameObject.transform.localPosition = new Vector3(0, 0, -1);
				item.gameObject.transform.localScale = new Vector3(1, 1, 1);

				bool bChoosed = (styleVO.CrestStyleID == vo.guildInfo.crestStyleId);
				item.SetContent(styleVO, bChoosed);
				item.StyleViewManager = this.gameObject;	

				styleList.Add(item);

				// Asks the grid to lay out its children again now that a new one has been added.
				styleGrid.repositionNow = true;
			}
		}
		#endregion

		// Restores the emblem panel's clip and position to fixed values, undoing any scroll from
		// the previous build.
		camelotEmblemPanel.clipRange = new Vector4(36, -10, camelotEmblemPanel.clipRange.z, camelotEmblemPanel.clipRange.w);
		camelotEmblemDragPanel.transform.localPosition = new Vector3(-36, -146, camelotEmblemDragPanel.transform.localPosition.z);

		#region emblem group

		foreach(GDS_CrestEmblem emblemVO in GuildProxy.CrestEmblem)
		{		
			if (CrestType == 0 && !emblemVO.IsPremium || CrestType == 1) {
			
				// emblemVO.CrestType is the emblem's own group value, separate from this view's
				// CrestType; only group 1 gets an item here, so only camelotEmblemList is filled.
				if(emblemVO.CrestType == 1)
				{
					//camelote emblem group
					CrestEmblemItem item = Instantiate(emblemPrefab) as CrestEmblemItem;
					item.gameObject.transform.parent = camelotEmblemGrid.gameObject.transform;
					item.gameObject.transform.localPosition = new Vector3(0, 0, -1);
					item.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1);

					bool bChoosed = emblemVO.CrestEmblemID == vo.guildInfo.crestEmblem;
					item.SetContent(emblemVO, bChoosed);
					item.EmblemViewManager = this.gameObject;
					
					camelotEmblemList.Add(item);
					camelotEmblemGrid.repositionNow = true;
				}
			}
		}
		#endregion

		#region color group

		baseColBtn.SetContent(vo.guildInfo.crestBaseColor);
		primaryColBtn.SetContent(vo.guildInfo.crestPrimaryColor);

		// The third argument is true only for the non-premium catalog.
		baseColPopupWnd.SetContent(0, vo.guildInfo.crestBaseColor, (CrestType == 0));
		primaryColPopupWnd.SetContent(1, vo.guildInfo.crestPrimaryColor, (CrestType == 0));

		#endregion

		// Dragging is enabled only for the full catalog (CrestType 1).
		SetEnableDraggableMove (CrestType == 1);

		if (crestItem != null) {
			// Builds a fresh CrestSetting from the guild's saved values, so the preview restarts
			// from the stored crest rather than from earlier edits.
			cs = new CrestSetting(vo.guildInfo.crestBaseColor, vo.guildInfo.crestPrimaryColor, vo.guildInfo.crestEmblem, vo.guildInfo.crestStyleId);
			crestItem.SetContent (cs);	
		}
	}

	void SetEnableDraggableMove(bool enable) {
		styleDragPanel.enableDrag = enable;
		camelotEmblemDragPanel.enableDrag = enable;
		duridEmblemDragPanel.enableDrag = enable;
		bossEmblemDragPanel.enableDrag = enable;
		
		baseColPopupWnd.SetEnableDraggableMove (enable);
		primaryColPopupWnd.SetEnableDraggableMove (enable);
	}

	/// <summary>
	/// Entry point for opening the editor; vo must be non-null, and it is kept in guildVO so the
	/// crest toggles can rebuild later. On a first-time open, both crest-type objects are hidden
	/// and a random crest is generated. Otherwise the preview shows the saved crest and basicCS
	/// records a copy of it.
	/// </summary>
	public void SetContent(GuildVO vo, bool bFirstTime = false)
	{
		if (vo == null) {
			Debug.LogError("vo is null!");
			return;
		}
		guildVO = vo;

		if (premiumCrest != null) {
			premiumCrest.SetActive(!bFirstTime);
		}
		if (basicCrest != null) {
			basicCrest.SetActive(!bFirstTime);
		}

		SetGDSControlsContent (vo, bFirstTime);

		if (bFirstTime) {
			// Runs after SetGDSControlsContent, because it picks from styleList, camelotEmblemList
			// and the popups' color lists, which that call has just rebuilt.
			OnRndBtnClicked (null);
		} else {
			if (crestItem != null) {
				cs = new CrestSetting(vo.guildInfo.crestBaseColor, vo.guildInfo.crestPrimaryColor, vo.guildInfo.crestEmblem, vo.guildInfo.crestStyleId);
				crestItem.SetContent (cs);	
				
				basicCS = new CrestSetting(cs.crestBaseColor, cs.crestPrimaryColor, cs.crestEmblem, cs.crestStyleId);	// 记忆一下下
			}
		}
	}

	/// <summary>
	/// Re-runs crestItem.SetContent with crestItem's own setting object, so textures and colors are
	/// reloaded from the values already held there; the price display is then hidden.
	/// </summary>
	public void ResetCrest()
	{
		if( (crestItem!=null) && (crestItem.Setting!=null))
			crestItem.SetContent(crestItem.Setting);
		moneyItem.gameObject.SetActive (false);
	}

	/// <summary>
	/// Toggle callback. Checking switches to the full catalog and rebuilds the pickers from
	/// guildVO, so SetContent must have run first. Checked and unchecked both play premiumCrest's
	/// TweenScale, forward or back, so that object needs the component. Unchecking leaves CrestType
	/// unchanged.
	/// </summary>
	public void OnPremiumCrestActivate(bool mChecked)
	{
		if (mChecked) {
			CrestType = 1;
			SetGDSControlsContent(guildVO);

			if (premiumCrest != null) {
				TweenScale tween = premiumCrest.GetComponent<TweenScale>();
				tween.Play (true);
			}
		} else {
			if (premiumCrest != null) {
				TweenScale tween = premiumCrest.GetComponent<TweenScale>();
				tween.Play (false);
			}
		}
	}

	/// <summary>
	/// Checking passes bFirstTime true, and SetGDSControlsContent also forces CrestType to 0, which
	/// agrees with the assignment just above.
	/// </summary>
	public void OnBaseCrestActivate(bool mChecked)
	{
		if (mChecked) {
			CrestType = 0;
			SetGDSControlsContent(guildVO, true);

			if (basicCrest != null) {
				TweenScale tween = basicCrest.GetComponent<TweenScale>();
				tween.Play (true);
			}
		} else {
			if (basicCrest != null) {
				TweenScale tween = basicCrest.GetComponent<TweenScale>();
				tween.Play (false);
			}
		}
	}

	public void UpdateSaveButtonState()
	{
		// Shows the price when any of the four preview ids is premium. The count turns red when
		// the player owns fewer than one crest item: for example, a premium emblem with 0 items
		// owned shows a red price. A missing ItemProxy leaves the count white.
		if (crestItem.IsPremium()) {
			moneyItem.SetActive (true);

			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;

			if (itemProxy != null && itemProxy.GetItemCount(UseItemConfirmationVO.crestItemID) < 1) {
				moneyCount.color = Color.red;
			} else {
				moneyCount.color = Color.white;
			}
		}
		else {
			moneyItem.SetActive (false);
		}
		
			// Save is enabled when any of the four ids differs from preCS.
			saveBtn.isEnabled = !crestItem.Setting.IsEqual(preCS);	
	}

	#region Click Handler
	public void OnSaveBtnClicked(GameObject go) {
		actionHandler.handleAction(AC_SAVE_BTN_CLICKED, null, this);
	}
	
	public void OnCloseClicked(GameObject go) {
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}

	/// <summary>
	/// Picks a random entry from each of the four current lists and applies it through the same
	/// helpers as a manual pick, so item highlights and the color buttons update too. An empty list
	/// leaves that part unchanged. rnd.Next(0, num) returns 0 to num-1; for example, with 5 styles
	/// the index is 0 to 4. go is not read, so SetContent passes null.
	/// </summary>
	public void OnRndBtnClicked(GameObject go) {
		
		System.Random rnd = new System.Random();
		int rounds = 0;
		int num = 0;
		
		num = baseColPopupWnd.colorList.Count;
		if (num > 0) {
			rounds = rnd.Next(0, num);
			
			crestItem.BaseColorID = baseColPopupWnd.colorList[rounds].vo.CrestColorID;	

			baseColPopupWnd.ColorTintItemClick(baseColPopupWnd.colorList[rounds].vo);
		}

		num = primaryColPopupWnd.colorList.Count;
		if (num > 0) {
			rounds = rnd.Next(0, num);
			
			crestItem.PrimaryColorID = primaryColPopupWnd.colorList[rounds].vo.CrestColorID;	

			primaryColPopupWnd.ColorTintItemClick(primaryColPopupWnd.colorList[rounds].vo);
		}
		
		num = styleList.Count;
		if (num > 0) {
			rounds = rnd.Next(0, num);
			
			crestItem.StyleID = styleList[rounds].vo.CrestStyleID;	
			CrestStyleItemClicked(styleList[rounds].vo);
		}
		
		num = camelotEmblemList.Count;
		if (num > 0) {
			rounds = rnd.Next(0, num);
			crestItem.EmblemID = camelotEmblemList[rounds].vo.CrestEmblemID;	
			
			EmblemItemClick(camelotEmblemList[rounds].vo);
		}

		// Refreshes the price and the Save state once all four parts are set.
		UpdateSaveButtonState();
	}

	public void OnBaseColBtnClicked(GameObject go) {
		HDebug.Log("OnBaseColBtnClicked");
		
		// Clicking the same color button again closes its popup; clicking the other button
		// switches popups.
		bBaseColBtnChoosed = !bBaseColBtnChoosed;
		bPrimaryColBtnChoosed = false;
		
		UpdateColorPopupWnd();
	}
	
	public void OnPrimayBtnClicked(GameObject go) {

		bPrimaryColBtnChoosed = !bPrimaryColBtnChoosed;
		bBaseColBtnChoosed = false;
		
		UpdateColorPopupWnd();
	}
	
	void UpdateColorPopupWnd()
	{
		baseColPopupWnd.gameObject.SetActive(bBaseColBtnChoosed);
		primaryColPopupWnd.gameObject.SetActive(bPrimaryColBtnChoosed);
	}
	
	/// <summary>
	/// Closes both popups. Style and emblem picks also call this, so any pick closes an open popup.
	/// </summary>
	public void OnBGColliderClicked(GameObject go)
	{
		bPrimaryColBtnChoosed = false;
		bBaseColBtnChoosed = false;
		
		UpdateColorPopupWnd();
	}

	public void OnCheerBGColliderClicked(GameObject go) {
		actionHandler.handleAction(AC_CHEER_BG_CLICKED, null, this);
	}
	#endregion
	
	/// <summary>
	/// Sends the pick by SendMessage to every style item, so each can update its own selected look,
	/// and then applies the style to the preview. _vo must be non-null, since its id is read.
	/// </summary>
	public void CrestStyleItemClicked(GDS_CrestStyle _vo)
	{
		foreach (CrestStyleItem item in styleList) {
			if(item != null && item.gameObject != null) {
				item.gameObject.SendMessage("CrestStyleItemClicked", _vo);
			}
		}
		
		choosedStyleVO = _vo;
		crestItem.StyleID = choosedStyleVO.CrestStyleID;

		UpdateSaveButtonState();
		OnBGColliderClicked(null);
	}
	
	public void EmblemItemClick(GDS_CrestEmblem _vo)
	{
		// Sends the pick to all three emblem lists, so items in any group can update their
		// selected state.
		foreach (CrestEmblemItem item in camelotEmblemList) {
			if(item != null && item.gameObject != null) {
				item.gameObject.SendMessage("EmblemItemClick", _vo);
			}
		}
		foreach (CrestEmblemItem item in duridEmblemList) {
			if(item != null && item.gameObject != null) {
				item.gameObject.SendMessage("EmblemItemClick", _vo);
			}
		}
		foreach (CrestEmblemItem item in bossEmblemList) {
			if(item != null && item.gameObject != null) {
				item.gameObject.SendMessage("EmblemItemClick", _vo);
			}
		}
		
		choosedEmblemVO = _vo;
		crestItem.EmblemID = choosedEmblemVO.CrestEmblemID;
	
		UpdateSaveButtonState();
		OnBGColliderClicked(null);
	}
	
	/// <summary>
	/// Color type 0 updates the base color; any other type updates the primary color. The matching
	/// button is updated, but the popup stays open because OnBGColliderClicked is not called here.
	/// </summary>
	public void ColorChoosed(GDS_CrestColor _vo)
	{
		if (_vo.CrestColorType == 0) {
			crestItem.BaseColorID = _vo.CrestColorID;

			baseColBtn.SetContent(_vo.CrestColorID);
		} else {
			crestItem.PrimaryColorID = _vo.CrestColorID;

			primaryColBtn.SetContent(_vo.CrestColorID);
		}

		UpdateSaveButtonState();
	}

	/// <summary>
	/// Shows the cheer panel with a crest built from crestItem's current setting; nothing happens
	/// unless both cheer and its mCrest exist.
	/// </summary>
	public void ActiveCheers()
	{
		if(cheer != null && cheer.mCrest != null) {
			cheer.mCrest.SetContent(crestItem.Setting);
			cheer.gameObject.SetActive(true);		
		}
	}

	public void ResetCheers()
	{
		if(cheer != null){
			cheer.gameObject.SetActive(false);
		}
	}
}
