/*
 * Presents a player profile: name, realm, win and streak counts, deck rank, experience bar,
 * currencies, tickets, leader card and, for other players, the guild crest. PlayerInfoMediator
 * fills it through SetPlayerInfoContent or SetContent. User actions go back out through the public
 * Action fields, which the NGUI click listeners call. Name editing runs from ChangeNameClick
 * through OnSubmit to changeNameHandler. Realm selection goes out through ApplicationProxy and
 * returns via the mediator into ShowReamlsSelection and the realm status methods.
 */
using System.Text.RegularExpressions;
using System;
using PureMVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

//存放UI上一切数据
public class PlayerInfoView : MonoBehaviour
{
	/// <summary>
	/// Assigned by PlayerInfoMediator's constructor. Each click handler invokes its Action without
	/// a null check, so these must be set before the buttons are used.
	/// </summary>
	public Action<string> changeNameHandler;
	public Action arenaTicketHandler;
	public Action summonStoneHandler;
	public Action jewelryExclaimHandler;
	public Action goldExclaimHandler;
#region v1Window

	public UILabel playerName;
	public UIInput nameInput;
	public UILabel lb_win_pve;
	public UILabel lb_uniCards;
	public UILabel gold;
	public UILabel lb_streak;
	public UILabel fp;
	public UILabel gachaTickets;
	public UILabel arenaTickets;

	public UILabel lb_realmName;
	
	public PlayerInfoExpBar topLeftBarPrefab;
	private PlayerInfoExpBar ExpBar;
	public UISprite deckRankSprite;

	public GameObject changeName;
	public GameObject goldExclaimButton;
	public GameObject jewelryExclaimButton;
	public GameObject summonStonePlusButton;
	public GameObject arenaTicketPlusButton;
	public GameObject realmsSelectionButton;

	public GameObject goldItem;
	public GameObject fpItem;
	public GameObject gachaItem;
	public GameObject arenaTicketItem;
	
	public GameObject go_edit;
#endregion

#region variables
	public string nameWanted;
	private PlayerInfo data;
	private OtherInfoVO otherInfo;
	
	public CardMultiLayer cardPrefab_ml;
	private CardMultiLayer card_ml;
	public CardSimple cardPrefab;
	private CardSimple card;

	public UIPanel go_leftPanel;
#endregion
#region guild
	public GameObject guildInfoGroup;
	public UILabel guildName;
	public EXT_UITexture crestBG;
	public OTA_Crest crest;
	
	private CrestSetting crestSetting;
#endregion

	public RealmSelectionManager RealmSelectionView;

	public GameObject VIPInfo;
	public GameObject VIPPurchaseEntrance;
	public UILabel VIPLevel;
	public GameObject PositionOffset;

	private DeckItemVO leader;
	
	private static Regex nameReg = new Regex("^[\\w\\d._]{3,16}$", RegexOptions.Singleline);

#region Event Handle
	/// <summary>
	/// Listeners are attached once here. The exp bar and both leader card variants are also created
	/// once and reused by every later SetPlayerInfoContent call.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(changeName).onClick = ChangeNameClick;
		UIEventListener.Get(goldExclaimButton).onClick = goldExclaimClick;
		UIEventListener.Get(jewelryExclaimButton).onClick = jewelryExclaimClick;
		UIEventListener.Get(summonStonePlusButton).onClick = summonStonePlusClick;
		UIEventListener.Get(arenaTicketPlusButton).onClick = arenaTicketPlusClick;
		UIEventListener.Get(realmsSelectionButton).onClick = RealmsSelectionClick;
		UIEventListener.Get(VIPPurchaseEntrance).onClick = VIPPurchaseEntranceClick;
		//	initialize
		ExpBar = Instantiate(topLeftBarPrefab) as PlayerInfoExpBar;
		ExpBar.transform.parent = transform;
		ExpBar.transform.localScale = Vector3.one;
		ExpBar.transform.localPosition = new Vector3(0, -5, 0);

		//	init the card
		card = Instantiate(cardPrefab) as CardSimple;
		card.transform.parent = go_leftPanel.transform;
		card.transform.localPosition = new Vector3(0, 0, -1);
		card.transform.localScale = new Vector3(1, 1 ,1);
		// Both card variants start hidden. SetPlayerInfoContent activates at most one of them from
		// the leader's resType, and both share OnCardClick.
		card.gameObject.SetActive(false);
		card.GetComponent<UIClicker>().singleClickHandler += OnCardClick;
		
		//	init the multi card
		card_ml = Instantiate(cardPrefab_ml) as CardMultiLayer;
		card_ml.transform.parent = go_leftPanel.transform;
		card_ml.transform.localPosition = new Vector3(0, 0, -1);
		card_ml.transform.localScale = new Vector3(1, 1 ,1);
		card_ml.gameObject.SetActive(false);
		card_ml.GetComponent<UIClicker>().singleClickHandler += OnCardClick;
	}
	
	void OnEnable()
	{
		// Reapplies the crest remembered by SetContent each time this object is enabled again.
		if (crestSetting != null && crest != null)
		{
			crest.SetContent(crestSetting);
		}
	}
	
	void OnDisable()
	{
	}
	
#endregion
	
	public void SetPlayerInfoContent(PlayerInfo info, bool isOtherPlayer)
	{
		data = info;
		// The realm label text comes from a key built from the world id; worldId 3 looks up
		// "world.name.3".
		PrideRo.Utils.SetLabel(lb_realmName, DataStr.getString("world.name."+info.worldId));
		playerName.text = info.name;
		lb_win_pve.text = info.pvewin.ToString();
		lb_streak.text = info.longestStreak.ToString();
		lb_uniCards.text = info.uniqueCards.ToString();
		// A missing rank is written back into info as "e", giving sprite "common_rank_e". Rank "S"
		// would give "common_rank_s".
		if(info.deckRank == null) info.deckRank = "e";
		deckRankSprite.spriteName = "common_rank_" + info.deckRank.ToLower();
		deckRankSprite.MakePixelPerfect();
		ExpBar.SetContent(info);

		gold.text = info.gold.ToString();
		fp.text = info.friendPoint.ToString();
		// Ticket counts are read from ItemProxy whatever isOtherPlayer is. An absent item shows
		// "0".
		ItemProxy ip = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		ItemVO tempVo = ip.FindItem(UseItemConfirmationVO.gachaTicketID);
		gachaTickets.text = tempVo == null ? "0" : tempVo.itemCount.ToString();
		tempVo = ip.FindItem(UseItemConfirmationVO.arenaTicketID);
		arenaTickets.text = tempVo == null ? "0" : tempVo.itemCount.ToString();

		// Another player's profile hides name editing, the currency and ticket rows, realm
		// selection and VIP info.
		if (isOtherPlayer)
		{
			changeName.gameObject.SetActive(false);
			goldItem.SetActive(false);
			fpItem.SetActive(false);
			gachaItem.SetActive(false);
			arenaTicketItem.SetActive(false);
			realmsSelectionButton.SetActive(false);
			SetVIPVisible(false);
		} else {
			changeName.gameObject.SetActive(true);
			goldItem.SetActive(true);
			fpItem.SetActive(true);
			gachaItem.SetActive(true);
			arenaTicketItem.SetActive(true);
			realmsSelectionButton.SetActive(false);

			realmsSelectionButton.SetActive(true);
			SetVIPVisible(true);
		}
        
		// The name input is hidden after every refresh. ChangeNameClick opens it again.
		nameInput.gameObject.SetActive(false);
		
		leader = info.leaderCard;
		if (leader != null)
		{
			// The leader is replaced by the full GDSProxy record for its id. STORY_MODE shows the
			// simple card and STAND_ALONE the multi-layer one. Any other type hides both, while
			// card_ml still receives the content.
			leader = GDSProxy.Instance.gds_GetDeckItemVO(leader.id);
			card.gameObject.SetActive(leader.resType == ItemResType.STORY_MODE);
			card_ml.gameObject.SetActive(leader.resType == ItemResType.STAND_ALONE);
			if (leader.resType == ItemResType.STORY_MODE)
			{
				card.SetContent(leader);
			} else {
				card_ml.SetContent(leader);
			}
		}
		// The guild group is hidden on every refresh. Only SetContent shows it again, for another
		// player who has a guild.
		if (guildInfoGroup != null)
        {
			guildInfoGroup.SetActive(false);
        }
	}

	public void SetContent(OtherInfoVO otherInfo, bool isOtherPlayer)
	{
		// Stops with a warning when otherInfo or its playerInfo is null, leaving the fields as the
		// previous call set them.
		if (otherInfo == null || otherInfo.playerInfo == null)
		{
			Debug.LogWarning("PlayerInfo is null!");
			return;
		}

		SetPlayerInfoContent(otherInfo.info, isOtherPlayer);
		
		if (isOtherPlayer)
		{
			SetVIPVisible(false);
			//guild information
			if (otherInfo.guild != null)
			{
				guildInfoGroup.SetActive(true);
				guildName.text = otherInfo.guild.guildName;
                crestBG.setTexturePath("Texture/Guild/CrestBase", false);
				// The crest is built from the guild's colours, emblem and style, then kept in
				// crestSetting for OnEnable.
				CrestSetting crestSetting = new CrestSetting(otherInfo.guild.crestBaseColor,
					otherInfo.guild.crestPrimaryColor,
					otherInfo.guild.crestEmblem,
					otherInfo.guild.crestStyleId);
				crest.SetContent(crestSetting);
				this.crestSetting = crestSetting;
			}else if (guildInfoGroup != null)
            {
                guildInfoGroup.SetActive(false);
			}
		} else {
			SetVIPVisible(true);
			if (guildInfoGroup != null)
			{
				guildInfoGroup.SetActive(false);
			}
		}
	}
	
	public void ResetName()
	{
		if(data != null)
		{
			// The label shows the trimmed name, while the input's default keeps it untrimmed.
			playerName.text = data.name.Trim();
			nameInput.defaultText = data.name;
		}
	}
	
	public void ChangeNameClick(GameObject obj)
	{
		SoundHelper.PlaySFX("UI/Button/Tap");
		ResetName();
		// Opens the input and gives it NGUI focus through UICamera.selectedObject. The edit button
		// stays hidden until OnSubmit shows it again.
		nameInput.gameObject.SetActive(true);
		UICamera.selectedObject = nameInput.gameObject;
		go_edit.SetActive(false);
	}
	
	public void OnSubmit()
	{
		// Uses the same rejection rules as the mediator's changeName case, so an unchanged name
		// only resets the label.
		if (string.IsNullOrEmpty(nameInput.text)
			|| nameInput.text == PlayerInfoProxy.GetPlayerInfo().name
			|| nameInput.text.Trim() == PlayerInfoProxy.GetPlayerInfo().name)
		{
			ResetName();
		}
		else
		{
			changeNameHandler("changeName");
		}
		
		playerName.color = Color.white;
		go_edit.SetActive(true);
	}
	
	//*图标数据显示 - Start*
	private void goldExclaimClick(GameObject obj)
	{
		goldExclaimHandler();
	}
	
	private void jewelryExclaimClick(GameObject obj)
	{
		jewelryExclaimHandler();
	}
	
	private void summonStonePlusClick(GameObject obj)
	{
		summonStoneHandler();
	}
	
	private void arenaTicketPlusClick(GameObject obj)
	{
		arenaTicketHandler();
	}

	public void refreshTwoTicketItem()
	{
		// Called by the mediator after buy_item_ok. Re-reads both ticket counts, showing "0" for
		// an absent item.
		ItemProxy ip = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		ItemVO tempVo = ip.FindItem(UseItemConfirmationVO.arenaTicketID);			
		arenaTickets.text = tempVo == null ? "0" : tempVo.itemCount.ToString();			
		tempVo = ip.FindItem(UseItemConfirmationVO.gachaTicketID);			
		gachaTickets.text = tempVo == null ? "0" : tempVo.itemCount.ToString();
	}
	
	public void OnCardClick(object sender, EventArgs args)
	{
		// leader holds the GDSProxy record from the last SetPlayerInfoContent, so the detail
		// module receives the full card data.
		if (leader != null)
		{
			ApplicationFacade.Instance.SendNotification("module_card_detail", leader);
		}
	}
	
	private void RealmsSelectionClick(GameObject obj)
	{
		RefreshRealms();
	}
	
	public void RefreshRealms()
	{
		ApplicationProxy proxy0 = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
		// The server list arrives later as module_online_realms_list. On success, the mediator
		// passes it back to ShowReamlsSelection.
		proxy0.getOnlineServers();//to Get our ServerList!
	}
	public void ShowReamlsSelection(RealmsInfosVO vo)
	{
		RealmSelectionView.gameObject.SetActive(true);
		RealmSelectionView.SetContent(vo);
	}

	public void RefreshRealmStatus(RealmSwitchVO vo)
	{
		RealmSelectionView.RefreshRealmStatus(vo.world, vo.WorldStatus);
	}

	public void ShowRealmExceptionFromServer(RealmSwitchVO vo)
	{
		// Maintenance is the fallback, so any status outside the listed cases also shows the
		// maintenance dialog. Only EWS_Suspend maps to the full-realm dialog.
		RealmSelectionManager.ERealmSelectionConfirmationType realmConfirmationType = RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Maintenance;
		switch (vo.WorldStatus)
		{
			case RealmInfo.EWorldStatus.EWS_Smooth:
			{
				//Why we choose a server which status is smooth but receive the message that the server pending?
				Debug.LogError("@Server: Why the smooth server couldn't be logged in?");
				realmConfirmationType = RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Maintenance;
				break;
			}
			case RealmInfo.EWorldStatus.EWS_Disable:
			case RealmInfo.EWorldStatus.EWS_Maintenance:
			{
				realmConfirmationType = RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Maintenance;
				break;
			}
			case RealmInfo.EWorldStatus.EWS_Suspend:
			{
				realmConfirmationType = RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Full;
				break;
			}
		}
		RealmSelectionView.ShowRealmSelectionConfirmation(realmConfirmationType, vo.world);
	}
	
	private void SetVIPVisible(bool bVisible)
	{
		/// 不显示购买VIP礼包的按钮
		bVisible = false;
		// The parameter is overwritten above, so every call takes the else branch: VIPInfo is
		// hidden and PositionOffset moves to local y 50.
		if(bVisible)
		{
			Vector3 position = PositionOffset.transform.localPosition;
			position.y = 0;
			PositionOffset.transform.localPosition = position;
			VIPInfo.SetActive(true);
		}
		else
		{
			Vector3 position = PositionOffset.transform.localPosition;
			position.y = 50;
			PositionOffset.transform.localPosition = position;
			VIPInfo.SetActive(false);
		}
	}

	private void VIPPurchaseEntranceClick(GameObject obj)
	{
		VIPMediator vipMediator = ApplicationFacade.Instance.RetrieveMediator("VIP_mediator") as VIPMediator;
		// The VIP view is parented under this screen before the packs list is requested. The VIP
		// mediator must already be registered.
		vipMediator.ViewParent = this.gameObject.transform;
		VIPProxy vipProxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		vipProxy.GetVIPPacksList();
	}
}
