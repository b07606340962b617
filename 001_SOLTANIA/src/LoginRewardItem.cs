/*
 * One day's tile in the login-reward strip. SetContent stores the DailyBonusVO and today's day
 * number, then ActivateCard marks the tile as today, past or upcoming. The tile shows the first
 * card reward if there is one; otherwise it shows an icon for the first extra item, converted
 * through LoginRewardVO. A click arrives through a UIClicker on the same object, if one is
 * present, and sends a browser notification for that same card or item.
 */
using System;
using PureMVC.Interfaces;
using UnityEngine;

public class LoginRewardItem : MonoBehaviour
{
    public Card cardItem;
    public UITexture getBonusCheckMask;
    public EXT_UITiledSprite goldenRing;
    public EXT_UITiledSprite getBonusCheck;
    public UILabel todayLabel;
    public UILabel curDayLabel;
    public UILabel qnyLabel;
    public EXT_UITexture itemIcon;
    
    private int curDay;
    private int toDay;
    private DailyBonusVO bonusVO;
    private Material checkMaskMaterial;

	// Use this for initialization
	void Start ()
	{
        if (gameObject.GetComponent<UIClicker>() != null)
        {
            gameObject.GetComponent<UIClicker>().singleClickHandler += OnCardClick;
        }
	}

    public delegate void CardClickEvent(DeckItemVO card);

    public event CardClickEvent cardClickHandler;


    private void SetCheckMask()
    {
        // The material is created once per tile and reused on later calls. A Material made at
        // runtime is not freed with its GameObject, which is why OnDestroy destroys it.
        if (checkMaskMaterial == null)
        {
            Shader shader = Shader.Find ("Unlit/Transparent Colored");
            checkMaskMaterial = new Material(shader);
        }
        getBonusCheckMask.material = checkMaskMaterial;
        // This is a dark, mostly opaque tint: the alpha of 180/255 is about 0.71.
        getBonusCheckMask.color = new Color(0.1f,0.1f,0.1f,180f/255f);
        
    }
	// Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        if (checkMaskMaterial != null)
        {
            Destroy(checkMaskMaterial);
            checkMaskMaterial = null;
        }
    }


    public void SetContent(DailyBonusVO vo, int today)
    {
        bonusVO = vo;
        curDay = vo.day;
        toDay = today;
        ActivateCard();
        //Logoin Reward的UI
        if (vo.reward != null && vo.reward.card != null && vo.reward.card.Length > 0)
        {
            
            cardItem.SetContent(vo.reward.card[0], null, false, false);

            // The quantity label is only written for counts above one. For a count of 1 it keeps
            // whatever text it already had.
            if (vo.qny > 1)
            {
                qnyLabel.text = ("X " + vo.qny).ToString();
            }
        }
        else if (vo.reward != null && vo.reward.extra != null &&  vo.reward.extra.Length > 0)
        {
            // With no card reward, the card widget is hidden and only the item icon is shown.
            cardItem.gameObject.SetActive(false);
            LoginRewardVO vo1 = new LoginRewardVO();

            vo1.setValue(vo.reward.extra[0].type, vo.reward.extra[0].subtype, vo.reward.extra[0].count);
            vo1.fixData();
            itemIcon.setTexturePath(vo1.fix_icon, false);
            
            if (vo1.count > 1)
            {
                qnyLabel.text = ("X " + vo1.count).ToString();
            }
        }
    }

    //激活右侧卡片
    public void ActivateCard()
    {
        
        // The tile's day is compared with today. For today = 5, tile 5 gets the label and golden
        // ring, tiles 1 to 4 get the dark mask and check mark, and tiles 6 and later get neither.
        todayLabel.gameObject.SetActive(curDay == toDay);
        curDayLabel.text = curDay.ToString();
        curDayLabel.gameObject.SetActive(true);
        //激活右侧卡片边缘金闪闪
        goldenRing.gameObject.SetActive(curDay == toDay);
        //激活右侧卡片黑脸
        getBonusCheckMask.gameObject.SetActive(curDay < toDay);
        // This runs even when the mask is hidden, so every tile creates its material.
        SetCheckMask();
        //激活右侧领取对钩
        getBonusCheck.gameObject.SetActive(curDay < toDay);
    }

    public void OnCardClick(object sender, EventArgs args)
    {
        // The card is checked before the extra, in the same order SetContent uses, so the click
        // opens the reward that the tile displays.
        if (bonusVO != null && bonusVO.reward != null && bonusVO.reward.card != null && bonusVO.reward.card.Length > 0 && bonusVO.reward.card[0] != null)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", bonusVO.reward.card[0]);
        }
        else if (bonusVO != null && bonusVO.reward != null && bonusVO.reward.extra != null && bonusVO.reward.extra.Length > 0 && bonusVO.reward.extra[0] != null)
        {
            bonusVO.reward.extra[0].fixData();
            ApplicationFacade.Instance.SendNotification("notification_item_browser", bonusVO.reward.extra[0]);

        }
        
    }
}
