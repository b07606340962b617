/*
 * The view for the login-reward screen. SetContent rebuilds the horizontal strip of day tiles from
 * vo.gds. The last entry of that array is not tiled; it becomes the featured gacha card.
 * SetContent also fills the title, bottom text and VIP tip, and times the detail screen. The strip
 * is scrolled by moving the panel's clip range and the content group by opposite amounts. The
 * initial scroll brings the recent past days into view, and the left/right handlers step by one
 * tile width. Closing notifies the action handler, then destroys the tiles and resets the scroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;
using ValnoVia.Core;

public class LoginRewardView : MonoBehaviour
{
    public const string AC_CLOSE = "ac_close";
    /// <summary>
    /// This is the day count used for the days-left text. For example, on day 10 the bottom label
    /// shows 24.
    /// </summary>
    private const int TOTALDAY = 34;
    private const int MAX_REWARD_TIME_COUNT = 8;
    public LoginRewardDetail detailScreen;
    public GachaAdCard adCardPrefab;
    public GameObject gachaParent;
    private GachaAdCard adCard;
    public UILabel bottomLabel;
    public UILabel titleLabel;
    public LoginRewardItem itemPrefab;
    public UIDraggablePanel cardGroup;
    public UIPanel cardPanel;
    public UIImageButton btn_close;
    public UIImageButton btn_left;
    public UIImageButton btn_right;
    public UITable table;
    public IActionHandler actionHandler;
    private List<LoginRewardItem> rewardCardList = new List<LoginRewardItem>();
    private string adCardName;
    public UILabel VIPTips;
    private float locationX = 0;
    /// <summary>
    /// The featured card is created once per view and placed at the origin of gachaParent with unit
    /// scale.
    /// </summary>
    private void Awake()
    {
        adCard = Instantiate(adCardPrefab) as GachaAdCard;
        adCard.transform.parent = gachaParent.transform;
        adCard.transform.localPosition = new Vector3(0, 0, 0);
        adCard.transform.localScale = new Vector3(1, 1, 1);
    }

	// Use this for initialization
    void Start()
    {
        Utils.BindButtonClickEvent(btn_close.gameObject, "OnCloseClick", this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
    }

    private void SetText(int today)
    {
        // The days-left text uses adCardName, which InitRewardCard sets. That is why SetContent
        // calls InitRewardCard before SetText.
        Utils.SetLabel(bottomLabel, DataStr.getString("login.statusReward.daysLeft", new object[]
		{
			TOTALDAY - today,
			adCardName
		}));
        Utils.SetLabel(titleLabel, DataStr.getString("login.statusReward.title", new object[]
		{
			today
		}));
    }

    private void OnDisable()
    {
    }

    private void DestroyItems()
    {
        // The clip x and group x go back to fixed starting values. InitRewardCard adds its offset
        // to the current values, so without this reset the offsets from earlier calls would add
        // up.
        this.locationX = 0;
        cardPanel.clipRange = new Vector4(436, cardPanel.clipRange.y, cardPanel.clipRange.z, cardPanel.clipRange.w);
        cardGroup.transform.localPosition = new Vector3(23, cardGroup.transform.localPosition.y, cardGroup.transform.localPosition.z);
        foreach(LoginRewardItem item in rewardCardList)
        {
            Destroy(item.gameObject);
        }
        rewardCardList.Clear();
    }

    public void SetContent(RewardInterVO vo)
    {
        if (vo != null)
        {
            InitRewardCard(vo.gds, vo.today.day);
            SetText(vo.today.day);
            SetVIPTips(vo.TimeInSecForVIP);
            // Both coroutines start at the same moment. The detail screen is filled after 1 s and
            // hidden 10 s after the start.
            StartCoroutine(WaitAndShowDetailScreen(vo.today, vo.tomorrow));
            StartCoroutine(ShowDetailScreen());
        }
    }

    //coloroutine for show detail screen
    public IEnumerator WaitAndShowDetailScreen(DailyBonusVO today, DailyBonusVO tomo)
    {
        yield return new WaitForSeconds(1f);
        detailScreen.SetContent(today, tomo);
    }

    //coroutine for Auto Close the bonus
    public IEnumerator ShowDetailScreen()
    {
        yield return new WaitForSeconds(10f);
        detailScreen.Show(false);
    }

    public void ShowView(bool show)
    {
        if (show)
            SoundHelper.PlaySFX("SFX/Notify/LoginBonus");
        MainContainer.ShowScreenMask(show, false, false, null, null, 0.6f);
    }

    public void OnCloseClick()
    {
        // The handler runs first and pops the module; the tiles are destroyed afterwards.
        actionHandler.handleAction(AC_CLOSE, null, this);
        DestroyItems();
    }

    /// <summary>
    /// 初始化右侧卡列表
    /// </summary>
    public void InitRewardCard(DailyBonusVO[] vo, int today)
    {
        DestroyItems();
        float currentX = 0;
        // The loop stops before the last entry, which goes to the featured card instead. For
        // example, 8 entries give 7 tiles. The array needs at least one entry, because its last
        // element is read after the loop.
        for (int i = 0; i < vo.Length - 1; i++)
        {
            LoginRewardItem item = Instantiate(itemPrefab) as LoginRewardItem;
            item.transform.parent = table.transform;
            item.transform.localPosition = new Vector3(currentX, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.SetContent(vo[i], today);

            // locationX ends as the x of the last past day minus two tile widths. With 100-wide
            // tiles and today = 5, day 4 sits at x 300, so locationX = 100. With no past days, it
            // stays at the 0 set by DestroyItems.
            if (vo[i].day < today)
            {
                locationX = currentX - 2 * NGUIMath.CalculateRelativeWidgetBounds(item.gameObject.transform).size.x;
            }
            rewardCardList.Add(item);

            // Each tile's x is the running sum of the measured widths of the tiles before it.
            currentX += NGUIMath.CalculateRelativeWidgetBounds(item.gameObject.transform).size.x;
        }

        table.repositionNow = true;
        InitAdCard(vo[vo.Length - 1]);
        
        // Without a card on the last entry, adCardName keeps its previous value.
        if (vo[vo.Length - 1].reward != null && vo[vo.Length - 1].reward.card[0] != null )
        {
            int adCardId = vo[vo.Length - 1].reward.card[0].id;
            adCardName = DataStr.getString("card.name." + adCardId);
        }

        // Moving the clip window right and the content left by the same amount scrolls the view by
        // locationX. RestrictWithinBounds then pulls the view back if this overshot the content.
        cardPanel.clipRange = new Vector4(cardPanel.clipRange.x + locationX, cardPanel.clipRange.y, cardPanel.clipRange.z, cardPanel.clipRange.w);
        cardGroup.transform.localPosition = new Vector3(cardGroup.transform.localPosition.x - locationX, cardGroup.transform.localPosition.y, cardGroup.transform.localPosition.z);
        cardGroup.RestrictWithinBounds(false);
    }


    private void InitAdCard(DailyBonusVO adVO)
    {
        if (adCard != null && adVO != null && adVO.reward != null && adVO.reward.card[0] != null)
        {
            var gachaAdCardVO = new GachaAdCardVO();

            gachaAdCardVO.card = adVO.reward.card[0];

            adCard.SetAdContent(gachaAdCardVO);
        }
    }

    private void SetVIPTips(int leftTimesInSecs)
    {
        // A negative value hides the tip; zero or more shows the remaining time formatted by
        // ts2DHM.
        if (leftTimesInSecs < 0)
        {
            VIPTips.gameObject.SetActive(false);
        }
        else
        {
            VIPTips.gameObject.SetActive(true);
            string timeInSecs = Utils.ts2DHM(leftTimesInSecs);
            VIPTips.text = DataStr.getString("vip.login.text", new object[]{timeInSecs});
        }
    }

    public void MoveRightHandler()
    {
        if (rewardCardList == null)
        {
            return;
        }

        // The step is the width of the first tile, applied as the same opposite clip/content shift
        // used in InitRewardCard.
        float lx = NGUIMath.CalculateRelativeWidgetBounds(rewardCardList[0].gameObject.transform).size.x;
        cardPanel.clipRange = new Vector4(cardPanel.clipRange.x + lx, cardPanel.clipRange.y, cardPanel.clipRange.z, cardPanel.clipRange.w);
        cardGroup.transform.localPosition = new Vector3(cardGroup.transform.localPosition.x - lx, cardGroup.transform.localPosition.y, cardGroup.transform.localPosition.z);
        cardGroup.RestrictWithinBounds(false);
    }

    public void MoveLeftHandler()
    {
        if (rewardCardList == null)
        {
            return;
        }

        // This mirrors MoveRightHandler: the clip moves left and the content moves right by one
        // tile width.
        float lx = NGUIMath.CalculateRelativeWidgetBounds(rewardCardList[0].gameObject.transform).size.x;
        cardPanel.clipRange = new Vector4(cardPanel.clipRange.x - lx, cardPanel.clipRange.y, cardPanel.clipRange.z, cardPanel.clipRange.w);
        cardGroup.transform.localPosition = new Vector3(cardGroup.transform.localPosition.x + lx, cardGroup.transform.localPosition.y, cardGroup.transform.localPosition.z);
        cardGroup.RestrictWithinBounds(false);
        
    }
}
