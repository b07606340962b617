/*
 * Shows one arena opponent as a row with a leader card, name, point gain, difficulty, entry cost
 * and win or loss state. Awake builds the card once and Start binds the battle button. SetContent
 * refills every widget from an ArenaRivalItemVO, so it can run again on the same row.
 * SetBattleResult changes the stored VO's status and calls SetContent again, and OnClickBattle
 * passes that same stored VO to battleClickHandler.
 */
using UnityEngine;
using PrideRo;
using System;


public class ArenaRivalListItem : MonoBehaviour {

    public UIImageButton btn_battle;
    public UILabel lb_name;
    public UILabel lb_might;
    public UILabel lb_diffictulty;
    public UILabel lb_cost;
    public UISprite sp_border;
    public GameObject go_win;
    public GameObject go_lost;
    public GameObject go_battle;
    /// <summary>
    /// Created from cardPrefab in Awake; each later SetContent call reuses this instance.
    /// </summary>
    Card card;

    public Card cardPrefab;
    public GameObject go_cardSloot;

    /// <summary>
    /// The VO last passed to SetContent; SetBattleResult changes its status and OnClickBattle sends
    /// it to listeners.
    /// </summary>
    ArenaRivalItemVO data;
    public GameObject go_frame_hard;
    public GameObject go_frame_normal;
    public GameObject go_frame_easy;
    public GameObject go_winMask;

    //增加多种资源的Icon + iconDummy
    public GameObject costIconTicket; //锦标赛门票
    public GameObject costIconGems;
    public GameObject costIconGold;
    public EXT_UITexture costIconDummy;
    public OTA_UITexture otaDummyIcon;
    public GameObject buttonBg;
    public GameObject iconBattle;
    public BoxCollider collider;
    void Awake() 
    {
        card = GameObject.Instantiate(cardPrefab) as Card;
        // Parented under the slot at unit scale and z = -1, so the card sits just in front of the
        // slot.
        card.transform.parent = go_cardSloot.transform;
        card.transform.localScale = new Vector3(1,1,1);
        card.transform.localPosition = new Vector3(0,0,-1);
        // The border object is hidden and then the reference cleared, so later code on this card
        // finds simpleBorder null.
        card.simpleBorder.gameObject.SetActive(false); 
        card.simpleBorder  = null;
      
    }


    void Start()
    {
        // Names OnClickBattle on this GameObject as the click target, so this string must match
        // that method's name.
        Utils.BindButtonClickEvent(btn_battle.gameObject, "OnClickBattle", gameObject);
    }
    /// <summary>
    /// Raised by OnClickBattle with the row's VO as the SimpleEventArgs payload.
    /// </summary>
    public event EventHandler<SimpleEventArgs> battleClickHandler;
	
	public void OnDisable()
	{		
		// Releases the texture that SetContent may have loaded into the dummy cost icon.
		costIconDummy.releaseTexture();
	}

    public void SetContent(ArenaRivalItemVO vo)
    {
        data = vo;
        Utils.SetLabel(lb_name, vo.name);
        // For example, winPoint 12 and costValue 5 show "+12" and "-5".
        Utils.SetLabel(lb_might, "+" + vo.winPoint);
        Utils.SetLabel(lb_diffictulty, DataStr.getString("Arena.rival.difficulty." + vo.difficulty));
        Utils.SetLabel(lb_cost, "-" + vo.costValue);		
		

        //锦标赛门票 变成通用，去掉判断类型的code

		//默认只显示代币
		lb_cost.color = Color.white;
        // Every cost icon, the label colour, the button background and the battle icon offset are
        // reset first, because a previous VO may have switched a different one on.
        costIconGems.SetActive(false);
        costIconGold.SetActive(false);
        costIconTicket.SetActive(false);
        costIconDummy.gameObject.SetActive(false);
		otaDummyIcon.gameObject.SetActive(false);
		
		lb_cost.gameObject.SetActive(true);
		buttonBg.SetActive(true);
		// x = 60 leaves room for the cost label; costType 4 moves the icon back to x = 0 when the
		// label is hidden.
		iconBattle.transform.localPosition = new Vector3(60, iconBattle.transform.localPosition.y, iconBattle.transform.localPosition.z);
		
		
		//代币 or 悬赏金 冗余
		PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        // costType picks the currency: 1 is the arena ticket item, 2 gold, 3 gems and 4 no shown
        // cost. Any other type is an item looked up by id, and only for rows with status 0.
        if (vo.costType == 1)
        {
            ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            int ticketCount = itemProxy.GetItemCount(UseItemConfirmationVO.arenaTicketID);
            // The cost turns red when the player holds fewer than needed, e.g. costValue 3 with 2
            // tickets; an equal count stays white.
            if (vo.costValue > ticketCount)
            {
                lb_cost.color = Color.red;
            }
            
            costIconTicket.SetActive(true);
        }
        else if (vo.costType == 3)
        {
            int gemCount = playerInfoProxy.GetResourceByName("gems");
            if (vo.costValue > gemCount)
            {
                lb_cost.color = Color.red;
            }
            
            costIconGems.SetActive(true);
        }
		else if (vo.costType == 2)
        {
            int gemCount = playerInfoProxy.GetResourceByName("gold");
            if (vo.costValue > gemCount)
            {
                lb_cost.color = Color.red;
            }
            
            costIconGold.SetActive(true);
        }
		//其他功能重置成只有代币的时候   多加一组针对其他类型
		else if (vo.costType == 4)
        {
			buttonBg.SetActive(false);
			lb_cost.gameObject.SetActive(false);
			iconBattle.transform.localPosition = new Vector3(0, iconBattle.transform.localPosition.y, iconBattle.transform.localPosition.z);
		}
		else if(vo.status == 0)
		{
			costIconDummy.gameObject.SetActive(true);
			// The old texture is released before a new path is set, since this icon may have shown
			// another item before.
			costIconDummy.releaseTexture();
			int costType = vo.costType;
			string titleKey = string.Empty;
			string msgKey = string.Empty;
			string textName = string.Empty;	
			// Fills the three refs for this id; only msgKey, the icon path, is used below.
			ResourcePathConfig.ItemPathConfig(1, costType, ref titleKey, ref textName, ref msgKey);
			if (!ResourcePathConfig.IsOTAItem(costType))
			{
				costIconDummy.setTexturePath(msgKey, false);
				costIconDummy.gameObject.SetActive(true);
			}
			else
			{
				otaDummyIcon.SetMiscRes(msgKey, false, AssetPoolId.DEFAULT);
				otaDummyIcon.gameObject.SetActive(true);
			}
			
			
			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            // Here costType also serves as the item id whose held count is compared with
            // costValue.
            int ticketCount = itemProxy.GetItemCount(costType);
            if (vo.costValue > ticketCount)
            {
                lb_cost.color = Color.red;
            }
		}
		
        // Status 0 is open, 1 won, 2 lost; only open rows show the battle marker and keep the
        // collider enabled.
        go_battle.SetActive(vo.status == 0);
        collider.enabled = (vo.status == 0);
        go_win.SetActive(vo.status == 1);
        go_lost.SetActive(vo.status == 2);
        go_winMask.gameObject.SetActive(vo.status == 1);
        go_frame_hard.gameObject.SetActive(vo.difficulty == 3);
        go_frame_normal.gameObject.SetActive(vo.difficulty == 2);
        go_frame_easy.gameObject.SetActive(vo.difficulty == 1);
        // A won row hides all three difficulty frames and shows the win mask, and the card is
        // grayed below.
        if (vo.status == 1)
        {
            go_frame_hard.gameObject.SetActive(false);
            go_frame_normal.gameObject.SetActive(false);
            go_frame_easy.gameObject.SetActive(false);
        }
        card.IsGrayCard = (vo.status == 1);
        // vo.leader must parse as an int, or int.Parse throws.
        card.setSmallCardId(int.Parse(vo.leader), true);
    }
    //#mail will call for update
    public void SetBattleResult(bool bWin)
    {
        if (data != null)
        {
            // Won becomes status 1 and lost status 2; the redraw then updates frames, markers and
            // the collider.
            data.status = bWin ? 1 : 2;
        }
        SetContent(data);
    }

    public void OnClickBattle()
    {
        // Does nothing when no listener is attached.
        if (battleClickHandler != null)
        {
            battleClickHandler(this, new SimpleEventArgs(data));
        }
    }
}
