/*
 * Builds the overlay for one guided step. SetLayout must run first, because AddHighLightObject,
 * SetGuideText, clickGuide and ShowCurrencyHint all read the stored step. The view dims the
 * screen, sizes the message box, places FTEContentView highlights over target objects, and can add
 * a hole mask, a currency hint or a looping drag-hand animation. Every user input that counts
 * (highlight, OK button, guide tap, mask or currency) reaches the single clickHandler. Reset
 * removes highlights, hides the guide and animations, and restores the dim colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class FTEContextView : MonoBehaviour {

	/// <summary>
	/// This flag is static and shared by all instances. SetGuideText sets it true and Reset sets it
	/// false.
	/// </summary>
	public static bool IsFTEHelpMsgShow = false;
	
	public UITexture bg;
	public BoxCollider collider;

	public GameObject guide;
	public GameObject guideTips;
    public GameObject guideNext;
  	public EXT_PrintWriter guideText;
	
	public GameObject headObj;
	public EXT_UITexture headIcon;
	public OTA_UITexture fteRewardCardIcon;
	public GameObject contentBG;
	public TweenPosition animHand;

	public GameObject dragArrow;
	public TweenColor dragArrowColor;
	public TweenScale dragArrowScale;
	/// <summary>
	/// PlayDragingAnim sets this at its end. Until then, PlayHandAnim and EndPlayDragingAnim do
	/// nothing.
	/// </summary>
	private bool bShowDraggingPlay = false;

	/// <summary>
	/// Tapping the message advances the step only when this is true. SetLayout sets it only for
	/// steps with no hint object, no hint tag and no dragging.
	/// </summary>
	private bool bEnableGuideMsgClick = false;
	
	/// <summary>
	/// Set when the player taps fully printed text during a drag step; Reset clears it.
	/// </summary>
	private bool bUserTapGuideMsg = false;
	
	private FTEStepVO stepData_;
	
    public FTEContentView highLightPrefab;
    List<FTEContentView> highLightContents = new List<FTEContentView>();
    private Color maskColor  = new Color(0, 0, 0, 0.415f);
	
	public UIEventListener.VoidDelegate clickHandler = null;
	
	public  UIEventListener OKButton;
    public FTEHoleMask holeMaskPrefab;
	
	FTEHoleMask maskInstance = null;
	public FTECurrency hintCurrencyPrefab;
	
	public void Awake(){
		
		// A new material is made on each Awake. The 2000x2000 scale with a top-left pivot makes
		// the dim layer cover the screen.
		Shader sd = Shader.Find("Unlit/Transparent Colored");
		bg.material = new Material(sd);
		bg.color = maskColor;
		
		Vector3 scale = new Vector3(2000f,2000f,1f);
		bg.transform.localScale = scale;
		bg.pivot =UIWidget.Pivot.TopLeft;
		
		UIEventListener.Get(guideTips).onClick=clickGuide;
		
	}
	/// <summary>
	/// Each call creates a new FTEContentView at z -590 under this view. It copies arrowDir,
	/// notTrigerGame and the rects from the current step. If the step names no sprite, setContent's
	/// default sprite name is used.
	/// </summary>
	public void AddHighLightObject(GameObject obj, bool bClick,bool bBorder=true,bool bChangeZ=true, bool bDrag=false)
	{
		FTEContentView ct = Instantiate(highLightPrefab) as FTEContentView;
		ct.transform.parent = gameObject.transform;
		ct.transform.localPosition = new Vector3(0,0,-590);
		ct.transform.localScale = new Vector3(1,1,1);
		ct.bBorder=bBorder;
		ct.bCanLick = bClick;
		ct.bChangeZ = bChangeZ;
		ct.bDrag= bDrag;
		ct.clickHandler=clickHint;
		ct.arrowDir=stepData_.arrowDir;
        ct.notTrigerGame=stepData_.notTrigerGame;
        if (string.IsNullOrEmpty(stepData_.highlightSprite))
        {
            ct.setContent(obj, stepData_.expandHintRect, stepData_.offsetHintRect);
        }
        else
        {
            ct.setContent(obj, stepData_.expandHintRect, stepData_.offsetHintRect, stepData_.highlightSprite);
        }
		highLightContents.Add(ct);
		// Turning obj off and on again makes its components run OnDisable and OnEnable.
		obj.SetActive(false);
		obj.SetActive(true);
		
		// For drag steps, single and double clicks are turned off on the target's UIClicker so a
		// drag is not read as a click. A UIPanel is added if the target has none, and the hand
		// animation starts after the step's delay.
		if(bDrag && stepData_.IsDraging){
			UIClicker cliker = obj.GetComponent<UIClicker> ();
			if(cliker){
				cliker.bSingleClick = false;
				cliker.bDoubleClick = false;
			}
			UIPanel panel = obj.GetComponent<UIPanel>();
			if(panel == null)
			{
				obj.AddComponent<UIPanel>();
			}
			StartCoroutine(PlayDragingAnim(obj, stepData_.dragAnimDelay));
		}
	}
	
	/// <summary>
	/// Reset all.
	/// </summary>
	public void Reset() {
		// StopAllCoroutines also cancels a PlayDragingAnim that is still waiting. A PlayHandAnim
		// already queued with Invoke still runs, but does nothing once bShowDraggingPlay is false.
		clearHighLightContents();
		
		guide.gameObject.SetActive(false);
		bEnableGuideMsgClick = false;
		bUserTapGuideMsg = false;
		bShowDraggingPlay = false;
		
		bg.gameObject.SetActive(true);
		animHand.gameObject.SetActive(false);
        animHand.enabled = false;

		dragArrow.SetActive(false);
		dragArrowColor.enabled = false;
		StopAllCoroutines();
		
		bg.color = maskColor;
		IsFTEHelpMsgShow = false;
	}

    public void clearHighLightContents()
    {
		foreach (FTEContentView item  in highLightContents)
			DestroyObject(item.gameObject);
		
      	highLightContents.Clear();
	}

	public void SetGuideText(string desc) {
        guideText.SetText(desc);
        guide.gameObject.SetActive(true);
		IsFTEHelpMsgShow = true;
		// The next marker appears only for drag steps.
		guideNext.SetActive(stepData_.IsDraging);
	}
	
	public void SetLayout(FTEStepVO step)
	{
		// Stored first, because every later method reads stepData_.
		stepData_ = step;
        if (string.IsNullOrEmpty(step.hintObject) 
			&& string.IsNullOrEmpty(step.hintObjectTag) 
			&& !step.IsDraging)
		{
			bEnableGuideMsgClick = true;
		}
        
        // Only Reset brings back the dim colour after this clear.
        if (step.clearMaskColor)
        {
            bg.color = Color.clear;
        }		
				
		OKButton.gameObject.SetActive(false);
		
        if(!string.IsNullOrEmpty(step.hintMsg))
		{
			// tipsPos is an offset from the centre; without it the offset is (-80,-80).
			if(step.tipsPos!=null)
			{
				guideTips.GetComponent<ScreenAdapter>().layout = Adapter_Layout.Center;
		    	guideTips.GetComponent<ScreenAdapter>().adp_offset.x = step.tipsPos[0];
		    	guideTips.GetComponent<ScreenAdapter>().adp_offset.y = step.tipsPos[1];
       	 		guideTips.GetComponent<ScreenAdapter>().ReAjust();				
			}
			else
			{
				guideTips.GetComponent<ScreenAdapter>().layout = Adapter_Layout.Center;
		    	guideTips.GetComponent<ScreenAdapter>().adp_offset.x = -80;
		    	guideTips.GetComponent<ScreenAdapter>().adp_offset.y = -80;
       	 		guideTips.GetComponent<ScreenAdapter>().ReAjust();
			}
			
			string strMsg = DataStr.getString(step.hintMsg);
			Vector3 contentBGLastScale = new Vector3(0f, 0f, 0f);
			// There are three box layouts. With a head it is 610x220; with a reward card it is
			// 610x295 and shows the OK button; otherwise it is 460x220.
			if(step.hintHead == true)
			{
				headObj.SetActive(true);
				// fit message box to bg
				contentBGLastScale = contentBG.transform.localScale;
				contentBGLastScale.x = 610f;
				contentBGLastScale.y = 220f;
				
				// hide card object
				fteRewardCardIcon.gameObject.SetActive(false);
				// show head object
				headIcon.gameObject.SetActive(true);
				headIcon.setTexturePath( "FTE/head_" + FTEProxy.factionID, false );
			}
			else if(!string.IsNullOrEmpty(step.fteRewardCardID))
			{
				// fit message box to bg
				contentBGLastScale = contentBG.transform.localScale;
				contentBGLastScale.x = 610f;
				
				// show card object
				fteRewardCardIcon.gameObject.SetActive(true);
				// hide head object
				headObj.SetActive(false);
				
				// set card icon
				fteRewardCardIcon.SetLatestCardRes(step.fteRewardCardID, Card.CardSizeT.SIZE_126_126);
				
				//set btn ok active
				OKButton.gameObject.SetActive(true);
				
				// onClick is assigned rather than added to, so later steps don't stack handlers.
				OKButton.onClick	= OnOKButtonClicked;
				
				contentBGLastScale.y = 295;
			}
			else
			{
				// hide card object
				fteRewardCardIcon.gameObject.SetActive(false);
				// hide head object
				headObj.SetActive(false);
				
				// shink message box 
				contentBGLastScale = contentBG.transform.localScale;
				contentBGLastScale.x = 460f;
				contentBGLastScale.y = 220f;
			}
			
			// Supplements force the height to 295 and are added on new lines. Example: a plain
			// message with two supplements ends up 460x295 with three lines. textBgScale, when
			// given, overrides both sizes.
			if(step.hintMsgSupplement != null && step.hintMsgSupplement.Length > 0)
			{
				contentBGLastScale.y = 295;
				for(int i = 0;i< step.hintMsgSupplement.Length;i++)
				{
					strMsg += ("\n" + DataStr.getString(step.hintMsgSupplement[i]));
				}
			}
			
			if(step.textBgScale != null)
			{
				contentBGLastScale.x = step.textBgScale[0];
				contentBGLastScale.y = step.textBgScale[1];
			}
			contentBG.transform.localScale = contentBGLastScale;
			
			// The built text is sent as a notification; this method does not set it on guideText.
			ApplicationFacade.Instance.SendNotification("fte_add_hint_msg",strMsg);
			
			if(step.tipCliderFullScreen)
			{
				// Twice the screen size makes any tap hit the guide. Otherwise the collider is 580
				// wide with a head and 460 without.
				guideTips.GetComponent<BoxCollider>().size = new Vector3(UIRoot.screenWidth*2,UIRoot.screenHeight*2,0);
			}
			else{
			
				if(step.hintHead)
					guideTips.GetComponent<BoxCollider>().size = new Vector3(580f,234f,0);
				else
					guideTips.GetComponent<BoxCollider>().size = new Vector3(460f,234f,0);
			}
		}
		
		// The currency hint is shown whether or not the step has a message.
		if (step.hintcurrency != null && step.hintcurrency.Length > 0)
		{
			ShowCurrencyHint();
		}
	}
	
	private void OnOKButtonClicked(GameObject go)
	{
		clickHandler(go);		
		OKButton.GetComponent<UIImageButton>().OnPress(true);
	}

    private void OnClick()
    {
		HDebug.Log(" FTE hook click... ");
    }

    private void clickHint(GameObject obj)
    {
        HDebug.Log(" FTE ok ");
		clickHandler(obj);
    }
	
	private void clickHoleMask(GameObject obj)
	{
		HDebug.Log(" FTE Hole Mask ok ");
		clickHandler(obj);
	}
	
	private void clickCurrency(GameObject obj)
	{
		HDebug.Log(" FTE Currency ok ");
		clickHandler(obj);
	}
	
	/// <summary>
	/// A tap while the text is still printing finishes it. If the step has firstClickFinish, that
	/// tap clears the flag on the step data and stops, so only the next tap can advance. For drag
	/// steps, a tap on finished text hides the guide.
	/// </summary>
	private void clickGuide(GameObject obj) {
		if (!guideText.IsFinished()) {
			guideText.Finish();
			
			if(stepData_.firstClickFinish){
				stepData_.firstClickFinish = false;
				return;
			}
				
		} else if (stepData_.IsDraging) {
			bUserTapGuideMsg = true;
			guide.gameObject.SetActive(false);
		}
		
		if (bEnableGuideMsgClick) {
			clickHandler( obj );
		}
	}

	# region Draging Anim
	
	/// <summary>
	/// The hand tween runs from the target's centre, measured relative to this view, to that centre
	/// plus dragDeltPos. It sits at z -522, and the arrow sits at z -505.
	/// </summary>
	private IEnumerator PlayDragingAnim(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, obj.transform);

		Vector3 fromPos = bound.center;
		fromPos.z = -522;
		animHand.from = fromPos;
		Vector3 toPos = fromPos;
		toPos.x += stepData_.dragDeltPos[0];
		toPos.y += stepData_.dragDeltPos[1];
		animHand.to = toPos;
		
		Vector3 moveDir = toPos - fromPos;
		
		dragArrow.SetActive(true);
		fromPos.z = -505;
		// Vector3.Angle has no sign, so it is made negative for downward moves. Example:
		// dragDeltPos (0,-200) gives 90, then -90; the arrow turns -90 and the hand 0. Example:
		// dragDeltPos (200,0) gives 0; the hand turns -90.
		float angle = Vector3.Angle(Vector3.right, moveDir);
		if(moveDir.y < 0)
		{
			angle *= -1;
			animHand.transform.localEulerAngles = new Vector3(0,0,angle+90);
		}
		else
		{
			animHand.transform.localEulerAngles = new Vector3(0,0,angle-90);
		}
		dragArrow.transform.localPosition = fromPos;
		dragArrow.transform.localEulerAngles = new Vector3(0,0,angle);
		
		bShowDraggingPlay = true;

		dragArrowColor.ResetToBegin();
		dragArrowScale.ResetToBegin();
		dragArrowScale.Play(true);
	}
	
	private void PlayHandAnim()
	{
		if(bShowDraggingPlay)
		{
			animHand.gameObject.SetActive(true);
			animHand.ResetToBegin();
			animHand.Play(true);
		}
	}
	
	
	/// <summary>
	/// The hand is hidden, then PlayHandAnim is queued by name after 0.5 seconds, so renaming that
	/// method breaks the replay silently.
	/// </summary>
	private void EndPlayDragingAnim()
	{
		if(bShowDraggingPlay)
		{
			animHand.gameObject.SetActive(false);
			Invoke("PlayHandAnim", 0.5f);
		}
	}
	
	#endregion

   #region hole mask
    /// <summary>
    /// The hole mask replaces the dim background. Only the latest instance is kept, so
    /// ShowComponent can close it.
    /// </summary>
    public void ShowHoleMask(Vector4 v4)
    {
        bg.gameObject.SetActive(false);
        FTEHoleMask hole = Instantiate(holeMaskPrefab) as FTEHoleMask;
        hole.clickHandler = clickHoleMask;
        hole.Initial();
        hole.transform.localPosition = new Vector3(0,0,-520);
		hole.DigASquareHole(v4);
		
		maskInstance = hole;
    }
	#endregion
	#region currency
	/// <summary>
	/// Each call makes a new currency hint at z -510 under this view, using the stored step's
	/// currency list and title.
	/// </summary>
	public void ShowCurrencyHint()
    {
        FTECurrency hintCurrency = Instantiate(hintCurrencyPrefab) as FTECurrency;
		hintCurrency.clickHandler = clickCurrency;
		
		hintCurrency.ShowCurrencyIntro(stepData_.hintcurrency);
        hintCurrency.transform.parent = gameObject.transform;
        hintCurrency.transform.localScale = Vector3.one;
		hintCurrency.transform.localPosition = new Vector3(0,0,-510);
		
		PrideRo.Utils.SetLabel(hintCurrency.titleLabel, DataStr.getString(stepData_.currencytitle));
	}
#endregion
    /// <summary>
    /// The mask is closed even when show is true. maskInstance is not cleared, so later calls close
    /// it again.
    /// </summary>
    public void ShowComponent(bool show)
    {
        gameObject.SetActive(show);
		if(maskInstance != null)
			maskInstance.close();
	}
}
