/*
 * Fills an NGUI card view from a DeckItemVO and loads its artwork at the resolution chosen by
 * mSize. SetContent is the full path: it copies the foil flag from game data, sets the simple
 * borders, stores mData, loads the image through _SetCardResource, fills the level, cost, HP, ATK
 * and name labels, and then updates the border, exp slider, optional sell price, evolve beans and
 * stars. The CardId, MiddleCardId, BigCardId, AdCardId and setSmallCardId setters only change
 * mSize and the image. mSize must be set before _SetCardResource runs, because it picks both the
 * resolution and the asset pool. Clicks reach clickHandler subscribers, or send a
 * "showCardBrowser" notification when TouchToOpenCardProfile is on.
 */
using UnityEngine;
using System;
using PrideRo;

public class Card : MonoBehaviour
{

	private bool touchToOpenCardProfile = false;
	
	/// <summary>
	/// Setting this to true attaches openCardDetail as the UIEventListener click on this
	/// GameObject. Setting it to false leaves the listener attached, but openCardDetail re-checks
	/// the flag, so clicks then do nothing.
	/// </summary>
	public bool TouchToOpenCardProfile{
		get { return touchToOpenCardProfile; }
		set{
			touchToOpenCardProfile = value;
			if(touchToOpenCardProfile)
				UIEventListener.Get(this.gameObject).onClick = openCardDetail;
		}	
	}
	
	
	/// <summary>
	/// Write-only pool override: any value below MAXID replaces the size-based pool in
	/// _SetCardResource, while the default MAXID keeps the size-based choice.
	/// </summary>
	public AssetPoolId AssetPoolId{
		set{
			mPoolId = value;
		}
	}
	
	void Start()
	{
		
	}
	
	void openCardDetail(GameObject g){
		// Sends the notification only when the flag is on and SetContent has stored data.
		if(touchToOpenCardProfile && mData != null) {
			ApplicationFacade.Instance.SendNotification("showCardBrowser", mData);
		}
	}
	/// <summary>
	/// SIZE_NONE is replaced with SIZE_195_293 by SetContent. Only 126, 640 and 784 change the
	/// asset pool or the loader call in _SetCardResource.
	/// </summary>
	public enum CardSizeT
	{
		SIZE_126_126,
		SIZE_195_293,
		SIZE_360_540,
		SIZE_640_960,
		SIZE_784_164,
		SIZE_NONE,
	}
	
	public CardSizeT		mSize = CardSizeT.SIZE_NONE;
	public string			mCardImgID;
	public string			mCardID;
	public DeckItemVO		mData;
	
	public UITexture		image;
	public UILabel			lb_level;
	public UILabel			lb_hp;
	public JumpingNumber	AdditionalHP;		//when lb_attach show, lb_hp will be show at default localPos always, this attach will show at the next of lb_hp
	public UILabel			lb_atk;
	public JumpingNumber	AdditionalATK;		//when lb_attach show, lb_atk will be show at default localPos always, this attach will show at the next of lb_hp
	public UILabel			lb_cost;
	public UILabel			lb_name;
	
	public UISlider			slider_exp;
	public UILabel			lb_sellPrice;
	public UISprite			sp_sellpricebg;
	
	public GameObject		go_starlist;
	public GameObject		go_beanlist;
	public CardBorder		border;
	public EXT_UITiledSprite		simpleBorder;
	public UISprite			simpleBorder2;
	public EffectObject		effectObject;
	public UILabel			lb_num;
	
	private bool bGray = false;
	
	private AssetPoolId 	mPoolId = AssetPoolId.MAXID;
	
	public bool IsGrayCard
	{
		get {return bGray;}
		set {bGray = value;}
	}
	
	/// <summary>
	/// Sets the same alpha on every active child UITexture, UISprite and UILabel, including the
	/// card's own widgets.
	/// </summary>
	public void SetAlpha(float v)
	{
		UITexture[] texs = this.gameObject.GetComponentsInChildren<UITexture>();
		foreach(UITexture t in texs)
		{
			t.alpha = v;
		}
		
		UISprite[] ss = this.gameObject.GetComponentsInChildren<UISprite>();
		foreach(UISprite t in ss)
		{
			t.alpha = v;
		}
		
		UILabel[] ls = this.gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel t in ls)
		{
			t.alpha = v;
		}
	}
	
	public void SetDecroator(DeckItemVO data)
	{
		SetContent(data);
	}

	void OnEnable()
	{
		// Re-applies stored data on enable, but only for the 640x960 view.
		if(mData != null && mSize == CardSizeT.SIZE_640_960) {
			SetContent(mData);
		}	
	}
	

	void OnDisable()
	{
		
	}
	
	/// <summary>
	/// oldVO switches on comparison mode, where changed stats are tinted green. bPreview also
	/// writes the HP/ATK differences into the jumping numbers, and showSellPrice adds the sell
	/// price badge.
	/// </summary>
	public void SetContent(DeckItemVO data, DeckItemVO oldVO = null, bool bPreview = false, bool showSellPrice = false)
	{
		if(data == null) return;
		
		GDS_CardVO vo = GDSProxy.Instance.gds_GetCard(data.id);
		// A card already marked foil stays foil, and otherwise the game-data flag is copied onto
		// data.
		if (!data.IsFoil && vo != null)
			data.foil = vo.IsFoil;
		if (simpleBorder != null)
		{
			simpleBorder.spriteName = BorderSpriteName.getSpriteByBorderType2(data.borderType);
		}
		if (simpleBorder2 != null)
		{
			simpleBorder2.spriteName = BorderSpriteName.getSpriteByBorderType1(data.borderType);
		}
		
		// mData must be stored before _SetCardResource, _UpdateEvo and _UpdateStar, because all
		// three read it.
		mData = data;
		
		mCardID = data.id.ToString();
		
		if(mSize == CardSizeT.SIZE_NONE)
			mSize = CardSizeT.SIZE_195_293;
		_SetCardResource(data.imgID);
		image.pivot = UIWidget.Pivot.Center;
		image.depth = 0;
		
		// header
		Utils.SetLabel(lb_level, data.level);
		Utils.SetLabel(lb_cost, data.cost);
		
		if(oldVO != null)
		{
			Color preview_color = new Color(67f / 255f, 255f / 255f, 0f, 1f); // #43FF00
			if (lb_level != null)
			{
				lb_level.color = data.level == oldVO.level?Color.white:preview_color;
			}
			if (lb_hp != null)
			{
				// When AdditionalHP exists, the HP label stays white because any change is shown
				// by the separate number instead.
				lb_hp.color = data.HP == oldVO.HP || AdditionalHP != null?Color.white:preview_color;
			}
			if (lb_atk != null)
			{
				lb_atk.color = data.ATK == oldVO.ATK || AdditionalATK != null ? Color.white: preview_color;
			}
			if (lb_cost != null)
			{
				lb_cost.color = data.cost == oldVO.cost?Color.white:preview_color;
			}
			
			
			// With a jumping number, lb_hp keeps showing the old value and the number shows the
			// gain. For example, old HP 100 and new HP 130 show "100" with the number set to 30
			// when bPreview is on. Without bPreview the number is made visible but not set here.
			if (AdditionalHP != null)
			{
		        Utils.SetLabel(lb_hp, oldVO.HP);
				if (data.HP == oldVO.HP)
				{
					AdditionalHP.gameObject.SetActive (false);
				}
				else
				{
					AdditionalHP.gameObject.SetActive (true);
					if (bPreview)
					{
						AdditionalHP.number = data.HP - oldVO.HP;
						AdditionalHP.lb_number.color = preview_color;
					}
				}
			}
			else
		        Utils.SetLabel(lb_hp, data.HP);
			
			if (AdditionalATK != null)
			{
		        Utils.SetLabel(lb_atk, oldVO.ATK);
				if (data.ATK == oldVO.ATK)
				{
					AdditionalATK.gameObject.SetActive (false);
				}
				else
				{
					AdditionalATK.gameObject.SetActive (true);
					if (bPreview)
					{
						AdditionalATK.number = data.ATK - oldVO.ATK;
						AdditionalATK.lb_number.color = preview_color;
					}
				}
			}
			else
		        Utils.SetLabel(lb_atk, data.ATK);
		}
		else
		{
	        // Without an old VO, current values are shown, all colours reset to white and both
	        // jumping numbers are hidden. Only this branch writes the count label, for example
	        // "x3".
	        Utils.SetLabel(lb_hp, data.HP);
	        Utils.SetLabel(lb_atk, data.ATK);
			
			if (lb_level)
				lb_level.color = Color.white;
			if (lb_hp)
				lb_hp.color = Color.white;
			if (lb_atk)
				lb_atk.color = Color.white;
			if (lb_cost)
				lb_cost.color = Color.white;
			if (lb_num)
				lb_num.text = "x" + data.count;
			if (AdditionalHP)
				AdditionalHP.gameObject.SetActive (false);
			if (AdditionalATK)
				AdditionalATK.gameObject.SetActive (false);
		}
		
		// Places each jumping number 10 units to the right of its label's printed text. The
		// printed width is multiplied by the font size to get local units. For example, width 2.5
		// at size 20 gives 50, so a label at x 0 puts the number at x 60.
		int distance = 10;
		if (AdditionalHP != null && lb_hp != null)
		{
		    float w = (lb_hp.font.CalculatePrintedSize(lb_hp.text, false, UIFont.SymbolStyle.None)).x;
		    float size = w * lb_hp.font.size;
			AdditionalHP.transform.localPosition = new Vector3(lb_hp.transform.localPosition.x + size + distance, AdditionalHP.transform.localPosition.y, AdditionalHP.transform.localPosition.z);
		}
		
		if (AdditionalATK != null && lb_atk != null)
		{
		    float w = (lb_atk.font.CalculatePrintedSize(lb_atk.text, false, UIFont.SymbolStyle.None)).x;
		    float size = w * lb_atk.font.size;
			AdditionalATK.transform.localPosition = new Vector3(lb_atk.transform.localPosition.x + size + distance, AdditionalATK.transform.localPosition.y, AdditionalATK.transform.localPosition.z);
		}
		
		//name
		Utils.SetLabel(lb_name, DataStr.getString("card.name." + data.id));
		
		//border
		if(border != null)
			border.UpdateBorder(data, mSize);
		
		
		if(slider_exp != null)
		{
			slider_exp.sliderValue = data.exp / data.EXP;
		}
		// The sell price badge is added only on request, and once created it stays in place.
		if (showSellPrice)
		    ShowSellPrice(data);
		
		_UpdateEvo();
		_UpdateStar();
	}
	
	/// <summary>
	/// These caches are shared by every Card and filled lazily the first time any card shows a sell
	/// price.
	/// </summary>
	static UIFont defaultFont = null;
	static UIAtlas defaultSpriteAtlas = null;
	/// <summary>
	/// Creates the sell label and its background on first use when they are not wired in. Both are
	/// anchored bottom-right at the image's corner, and both offsets use the image's x scale. The
	/// label sits at z -3, in front of the background at z -2.
	/// </summary>
	void ShowSellPrice(DeckItemVO data)
	{
		if (lb_sellPrice == null)
		{
			lb_sellPrice = NGUITools.AddWidget<UILabel>(this.gameObject);
			
			if (defaultFont == null)
			{
				// Scans all loaded UIFont objects for one named "DynamicFont". If none exists, the
				// cache stays null and the search runs again on the next badge.
				UIFont[] fonts = ((UnityEngine.Resources.FindObjectsOfTypeAll( typeof(UIFont)) as UIFont[]));
		    	foreach(UIFont font in fonts)
		    	{
		        	if (font.name.Equals("DynamicFont"))
		        	{
				        defaultFont = font;
						break;
					}
		    	}
			}
			
			lb_sellPrice.font = defaultFont;
			lb_sellPrice.color = new Color(0.9764706f, 0.8784314f, 0.7137255f);
			
			lb_sellPrice.pivot = UIWidget.Pivot.BottomRight;
			lb_sellPrice.transform.localPosition = new Vector3(image.cachedTransform.localScale.x / 2f, -image.cachedTransform.localScale.x / 2f, -3f);
		    lb_sellPrice.transform.localScale = new Vector3 (38f, 38f, 1f);
		}
		
		Utils.SetLabel(lb_sellPrice, data.gold);
		
		if (defaultSpriteAtlas == null)
		{
			// The atlas comes from the first sprite under the star list, including inactive ones,
			// or from a parent when there is no star list.
			if (go_starlist != null)
			{
				UISprite[] sps = go_starlist.transform.GetComponentsInChildren<UISprite>(true);
				if (sps != null)
					defaultSpriteAtlas = sps[0].atlas;
			}
			else
			{
				defaultSpriteAtlas = NGUITools.FindInParents<UIAtlas>(this.gameObject);
			}
		}
		
		if (sp_sellpricebg == null)
		{
			GameObject go = new GameObject ("sellBg");
			go.transform.parent = this.transform;
			   // The background gets its own UIPanel child.
			   go.AddComponent<UIPanel>();
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			sp_sellpricebg = NGUITools.AddWidget<UISprite>(go);
			sp_sellpricebg.atlas = defaultSpriteAtlas;
		    sp_sellpricebg.spriteName = "common_bg";
		    sp_sellpricebg.type = UISprite.Type.Sliced;
			sp_sellpricebg.pivot = UIWidget.Pivot.BottomRight;
			sp_sellpricebg.transform.localPosition = new Vector3(image.cachedTransform.localScale.x / 2f, -image.cachedTransform.localScale.x / 2f, -2f);
		}
		
		// The background width is the label's relative width times its scale of 38, plus a margin
		// of 3, with a height of 40. For example, a relative width of 1.5 gives 57 + 3 = 60.
		Vector2 v2 = lb_sellPrice.relativeSize;
		float width = v2.x * lb_sellPrice.transform.localScale.x;
		width += 3;		//设置icon和背景边界值
		sp_sellpricebg.transform.localScale = new Vector3 (width, 40, -1);
	}
	
	/// <summary>
	/// Expects go_beanlist to have at least four children. Bean i is filled when i &lt; evolveLevel
	/// and shown when i &lt; maxEvolveLevel. For example, evolveLevel 2 and max 3 fill beans 0 and
	/// 1, leave bean 2 empty and hide bean 3.
	/// </summary>
	private void _UpdateEvo() 
	{
		if(go_beanlist != null) 
		{
			for (int i = 0; i < 4; i++) 
			{
				UISprite bean = go_beanlist.transform.GetChild(i).GetComponent<UISprite>();
				if(bean != null) 
				{
					bean.spriteName = i < mData.evolveLevel ? "card_border_ev": "card_border_ev_bg";
					bean.gameObject.SetActive(i < mData.maxEvolveLevel);
				}
			}
		}
	}
	public void PlayDesiredEvoAnimation(int desiredLevel)
	{
		if (desiredLevel > mData.evolveLevel)
		{
			
		}
	}
	public void StopDesiredEvoAnimation()
	{
		
	}
	
	/// <summary>
	/// Expects at least seven children and shows the first star children. For example, star 3 shows
	/// children 0 to 2.
	/// </summary>
	private void _UpdateStar() 
	{
		if(go_starlist != null) 
		{
			for (int i = 0; i < 7; i++) 
			{
				Transform star = go_starlist.transform.GetChild(i);
				if(star != null) 
				{
					star.gameObject.SetActive(i < mData.star);
				}
			}
		}
	}
	
	/// <summary>
	/// A null ID or "0" loads the "UI/unknow" placeholder, and creates an Unlit/Transparent Colored
	/// material first if the image has none. Any other ID goes through an OTA_UITexture, which is
	/// added on demand, together with the version reported by GDSProxy.
	/// </summary>
	private void _SetCardResource(object imgId, bool isFoil = false)
	{
		if(imgId == null)
		{
			mCardImgID = "0";
		}
		else
		{
			mCardImgID = imgId.ToString();
		}
		if (mCardImgID == "0")
		{
			if(image.material == null)
			{
				Shader shader = Shader.Find("Unlit/Transparent Colored");
				image.material = new Material(shader);
			}
			
			image.material.mainTexture = Resources.Load("UI/unknow") as Texture2D;
		}
		else
		{
			OTA_UITexture cardImg = image.GetComponent<OTA_UITexture>();
			if(cardImg == null)
			{
				cardImg = image.gameObject.AddComponent<OTA_UITexture>() as OTA_UITexture;
			}
			int version = GDSProxy.Instance.GetOTAResVersion(mCardImgID, "0");
			AssetPoolId assetPool = AssetPoolId.DEFAULT;
			
			// 126 maps to CARD_126, 640 maps to CARD_640 and every other size uses DEFAULT, unless
			// the AssetPoolId override is set.
			switch(mSize)
			{
				case CardSizeT.SIZE_126_126:
					assetPool = AssetPoolId.CARD_126;
				break;
				case CardSizeT.SIZE_640_960:
					assetPool = AssetPoolId.CARD_640;
				break;
			}
			
			if((int)mPoolId < (int)AssetPoolId.MAXID )
			{
				assetPool = mPoolId;
			}
			
			if (mSize == CardSizeT.SIZE_784_164)
			{
				cardImg.SetAdCardRes(mCardImgID, version, assetPool, IsGrayCard);
			}
			else
			{
				// Stored data wins over the argument, so the ID setters reuse the foil flag from
				// the last SetContent.
				var f = (mData != null) ? mData.IsFoil : isFoil;
				cardImg.SetCardRes(mCardImgID, mSize, version, assetPool, IsGrayCard, f);
			}
		}
	}
	
	public void setSmallCardId(int id, bool isCardId)
	{
		GDSProxy gdsPxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy ;
		GDS_CardVO vo = gdsPxy.gds_GetCard(id);
		
		int imgId = 0;
		// With isCardId set and a matching card, its imgID is used. Otherwise id itself is used as
		// the image ID, including when the card lookup fails.
		if (isCardId && vo != null)
		{//传进来的是卡牌ID为cardId
			imgId = vo.imgID;
		}
		else
		{//传进来的是卡牌的图片ID 为cardImgId
			imgId = id;
		}
		mSize = CardSizeT.SIZE_126_126;
		
        // The borders change only when the lookup by id finds a card.
        if (simpleBorder != null && vo != null)
		{
			simpleBorder.gameObject.SetActive(true);
            simpleBorder.spriteName = BorderSpriteName.getSpriteByBorderType2(vo.borderType);
		}
		if (simpleBorder2 != null && vo != null)
		{
            simpleBorder2.spriteName = BorderSpriteName.getSpriteByBorderType1(vo.borderType);
		}
		_SetCardResource(imgId, vo != null ? vo.IsFoil : false);
	}
	
	/// <summary>
	/// Each of these write-only setters loads only the image at its size. Labels and mData are left
	/// as they were.
	/// </summary>
	public object CardId
	{
		set
		{
			mSize = CardSizeT.SIZE_195_293;
			_SetCardResource(value);
		}
	}
	
	public object MiddleCardId
	{
		set
		{
			mSize = CardSizeT.SIZE_360_540;
            _SetCardResource(value);
		}
	}
	
	public object BigCardId
	{
		set
		{
			mSize = CardSizeT.SIZE_640_960;
			_SetCardResource(value);
		}
	}
	
	public object AdCardId
	{
		set
		{
			mSize = CardSizeT.SIZE_784_164;
            _SetCardResource(value);
		}
	}
	
	public event EventHandler<SimpleEventArgs> clickHandler;
	
	/// <summary>
	/// Raises clickHandler with the stored data, and does nothing when there are no subscribers.
	/// </summary>
	public void OnClick()
	{
		if(clickHandler != null)
			clickHandler(this, new SimpleEventArgs(mData));
	}
	
	public void SetActive(bool flag)
	{
		this.gameObject.SetActive(flag);
	}
}
