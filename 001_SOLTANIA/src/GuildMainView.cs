/*
 * Runs the guild window's tab bar with five pages (main, members, leaderboard, options and gift),
 * keeping at most one page visible and telling actionHandler which tab was chosen. A tab click
 * goes through OnTabPressed, which can refuse to leave the options tab, and then sends the
 * matching action key. The Active*Page methods are the way back in: they store the data object
 * they are given, show the page and fill it. CurPressedButtonIndexInGroup is state shared by the
 * tab handlers and records the visible page.
 */
using UnityEngine;
using ValnoVia.Core;

public class GuildMainView : MonoBehaviour
{
	/// <summary>
	/// Action keys passed to actionHandler.handleAction, each with a null payload and this view as
	/// the sender.
	/// </summary>
	public const string AC_MAIN_PAGE_CLICKED				= "action_main_page_clicked";
	public const string AC_MEMBERS_PAGE_CLICKED				= "action_members_page_clicked";
	public const string AC_LEADERBOARD_PAGE_CLICKED			= "action_leaderboard_page_clicked";
	public const string AC_OPTIONS_PAGE_CLICKED                                  = "action_options_page_clicked";
	public const string AC_CLOSE_BTN_CLICKED                                     = "action_close_btn_clicked";
	public const string AC_GIFT_PAGE_CLICKED                                     = "action_gift_page_clicked";
	public const string AC_MAIN_PAGE_EDIT_CREST_CLICKED			= "action_main_page_edit_crest_clicked";
	
	public IActionHandler actionHandler;
	
	public UICheckbox mainBtn;
	public UICheckbox membersBtn;
	public UICheckbox leaderBtn;
	public UICheckbox optionsBtn;
	public UICheckbox giftBtn;
	public UICheckbox testPaymentBtn;
	public GameObject buttonGrp;
	
	public GuildMainPageView    mainPageView;
	public GuildMembersPageView	membersPageView;
	public GuildOptionsPageView	optionsPageView;
	public GuildLeaderboardPageView	leaderboardPageView;
	public GuildGiftPageView	giftPageView;
	public UIImageButton closeBtn;
	public GuildVO mGetVO;
	public GuildMembersVO mMembersVO;
	public GuildLookupVO mGuildLookupVO;
	
	/// <summary>
	/// Index of the visible page: 0 main, 1 members, 2 leaderboard, 3 options, 4 gift. It starts at
	/// 0.
	/// </summary>
	public int CurPressedButtonIndexInGroup;
	/// <summary>
	/// Static, so every instance shares it for the whole run, and only the first checked call to
	/// OnMainPageClicked is swallowed.
	/// </summary>
	private static bool bFirstActiveMainView=true;
	
	public TweenPosition posTweener;
	
	void Start ()
	{
		UIEventListener.Get (closeBtn.gameObject).onClick		   	 = OnCloseClicked;
	}

	void Update ()
	{
	}
	
	void OnDisable()
	{
	}
	void OnEnable()
	{
	}
	public void Reset()
	{
		// Passing true also collects inactive checkboxes, so every box under buttonGrp is
		// unchecked, hidden ones included.
		UICheckbox[] checkboxes = buttonGrp.GetComponentsInChildren<UICheckbox> (true);
		foreach(UICheckbox box in checkboxes) {
			if(box != null) {
				box.SetCheckSprite = false;
			}
		}
	}

	/// <summary>
	/// vo is not read here. The main tab is checked and routed through OnMainPageClicked, which
	/// does nothing on its very first call.
	/// </summary>
	public void SetContent (GuildVO vo)
	{
		mainBtn.SetCheckSprite = true;
		OnMainPageClicked (true);
	}
	
	private void OnGiftPageClicked(bool bChecked)
	{
		if(bChecked)
		{
			int iResult=OnTabPressed(4);
			// A zero from OnTabPressed means the switch was refused, so no action is sent.
			if(0==iResult)
				return;
			actionHandler.handleAction (AC_GIFT_PAGE_CLICKED, null, this);
		}
	}
	
	private void OnMainPageClicked (bool bChecked)
	{
		if(bChecked)
		{
			//first active mainview ,then donot move to begin
			if(bFirstActiveMainView)
			{
				bFirstActiveMainView=false;
				return;
			}
			int iResult=OnTabPressed(0);
			if (0 == iResult)
				return;
			actionHandler.handleAction (AC_MAIN_PAGE_CLICKED, null, this);
		}
	}
	private void OnMembersPageClicked (bool bChecked)
	{		
		if(bChecked)
		{
			int iResult=OnTabPressed(1);
			if(0==iResult)
				return;
			actionHandler.handleAction (AC_MEMBERS_PAGE_CLICKED, null, this);
		}
	}
	
	/// <summary>
	/// bChecked is not tested, so the gift test call runs on both check and uncheck.
	/// </summary>
	private void OnTestPaymentPageClicked (bool bChecked)
	{
		GuildProxy gp = ApplicationFacade.Instance.RetrieveProxy ("GuildProxy") as GuildProxy;
		gp.GuildGiftTest ();
	}
	
	private void OnLeaderboardPageClicked (bool bChecked)
	{
		if(bChecked)
		{
			int iResult=OnTabPressed(2);
			if(0==iResult)
				return;
			actionHandler.handleAction (AC_LEADERBOARD_PAGE_CLICKED, null, this);
		}
		else
		{
			// Unchecking the leaderboard tab scrolls its panel back to the start.
			leaderboardPageView.ResetDraggablePanelPosition();
		}
	}
	private void OnOptionsPageClicked (bool bChecked)
	{
		if(bChecked)
		{
			// The action is sent before OnTabPressed runs and its result is not read, so this key
			// goes out even when the switch is refused.
			actionHandler.handleAction (AC_OPTIONS_PAGE_CLICKED, null, this);
			OnTabPressed(3);
		}
	}
	private void OnCloseClicked (GameObject go)
	{	
		leaderboardPageView.ResetDraggablePanelPosition();
		actionHandler.handleAction (AC_CLOSE_BTN_CLICKED, null, this);
	}
	
	public void ActiveMainPage(GuildVO vo)
	{
		mGetVO = vo;
		mainPageView.gameObject.SetActive (true);
		// parentView is set before SetContent runs, and the table is repositioned after it is
		// filled.
		mainPageView.parentView=this;
		mainPageView.SetContent (vo);
		mainPageView.RepositionTable();
	}
	public void AcitveMembersPage(GuildMembersVO vo)
	{
		mMembersVO = vo;
		membersPageView.gameObject.SetActive (true);
		membersPageView.SetContent (vo);
	}
	public void ActiveLeaderboardPage(GuildLookupVO vo)
	{
		mGuildLookupVO = vo;
		leaderboardPageView.gameObject.SetActive (true);
		leaderboardPageView.SetContent (vo);
	}
	public void ActiveOptionsPage(GuildOptionVO vo)
	{
		optionsPageView.gameObject.SetActive (true);		
		optionsPageView.SetContent (vo);
	}
	public void ActiveGiftPage(GuildGiftsVO vo)
	{
		giftPageView.gameObject.SetActive (true);			
		giftPageView.SetContent (vo);
	}
	public void ActiveGiftChestView(GuildChestItemsVO vo)
	{
		giftPageView.ShowGifts(vo);
	}
	/// <summary>
	/// Leaving the options tab (index 3) first tries to save; a zero result re-checks the options
	/// button and returns 0 with every page left as it was. Otherwise the new index is stored and
	/// only the matching page stays active. For example, going from 3 to 1 with a failed save keeps
	/// options shown; with a successful save, membersPageView alone is activated and the method
	/// returns 1.
	/// </summary>
	public int OnTabPressed(int indexInGroup)
	{
		if(3==CurPressedButtonIndexInGroup)
		{
			int iResult=optionsPageView.OnSaveBtnClicked(null);
			if(0==iResult)
			{
				optionsBtn.SetCheckSprite=true;
				return 0;
			}
		}
		CurPressedButtonIndexInGroup=indexInGroup;
		
		leaderboardPageView.ResetDraggablePanelPosition();
		
		mainPageView.gameObject.SetActive (0 == indexInGroup);
		membersPageView.gameObject.SetActive (1 == indexInGroup);
		leaderboardPageView.gameObject.SetActive(2==indexInGroup);
		optionsPageView.gameObject.SetActive(3==indexInGroup);
		giftPageView.gameObject.SetActive(4==indexInGroup);
		// Any page other than gift also calls SetInvisible on the gift page, on top of
		// deactivating it.
		if (indexInGroup != 4) {
			giftPageView.SetInvisible();
		}
		
		return 1;
	}	
	public void UndisbandSuccess(GuildUndisbandVO vo)
	{		
		// Results are forwarded only while the options page is active in the hierarchy, and are
		// dropped otherwise.
		if(optionsPageView.gameObject.activeInHierarchy)
			optionsPageView.UndisbandSuccess(vo);		
	}
	
	public void DisbandSuccess(GuildDisbandVO vo)
	{
		if(optionsPageView.gameObject.activeInHierarchy)
			optionsPageView.DisbandSuccess(vo);
	}
	
	public void MainTweenPosFinished()
	{
		HDebug.Log ("MainTweenPosFinished");
		// Passes the end of the tween to the main page object by Unity's SendMessage.
		mainPageView.gameObject.SendMessage ("TweenPosFinished");
	}
}
