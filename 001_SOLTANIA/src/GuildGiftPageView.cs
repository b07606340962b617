/*
 * Shows a guild's gift page. SetContent takes a GuildGiftsVO, clears the old rows, fills the level
 * and reset-time labels and the progress bar, and spawns one GuildGiftItem under the grid for each
 * non-null gift. ShowGifts opens the chest view when the chest result was found; otherwise it asks
 * the player to confirm reloading the gift list through the GuildProxy fetched in Start.
 * SetInvisible closes the chest view and clears the rows. CollectChestCallback closes it and
 * refreshes collectedItem if one is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildGiftPageView : MonoBehaviour {
    public UISlider giftLevelSlider;
    public UILabel giftLevel;
    public UILabel nextRequiredLabel;
    public UIDraggablePanel giftPanel;
    public UIGrid giftGrid;
    public UIImageButton collectAllGO;
    public GuildGiftItem itemPrefab;
    public GuildGiftsVO giftsVo;
    public UILabel resetTimeLabel;
    public GuildSeemoreItem seemoreItemPrefab;
    public GuildSeemoreItem seemoreItem;
    public List<GuildGiftItem> giftList = new List<GuildGiftItem>();
    public GuildGiftItem collectedItem;

    public GuildProxy gp;
    /// <summary>
    /// Page size sent with a start of "0" whenever the gift list is requested, both by this page
    /// and by the mediator when the gift tab opens.
    /// </summary>
    public const int LOOKUP_COUNT = 20;
    public GuildChestGiftView chestGiftView;
    private int leftItemCount;

    void Start() {
        gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
    }

    // Update is called once per frame
    void Update () {
	}

    void OnDisable() {
    }

    public void SetInvisible() {
        if (chestGiftView.gameObject.activeInHierarchy) {
            chestGiftView.gameObject.SetActive(false);
            ClearList();
        }
    }

    public void ClearList() {
        giftPanel.ResetPosition();
        giftGrid.Reposition();
        foreach (GuildGiftItem item in giftList) {
            // DestroyImmediate removes each row at once rather than at the end of the frame.
            DestroyImmediate(item.gameObject);
        }
        giftList.Clear();
    }

    public void SetSliderValue() {
        // A next-level threshold of zero marks the top gift level, so the bar is filled and the
        // max-level text is shown. This also keeps the ratio below from using a zero divisor.
        if (giftsVo.guildInfo.nextGiftLevelPoints == 0) {
            giftLevelSlider.sliderValue = 1;
            nextRequiredLabel.text = DataStr.getString("castle.upgrade.maxLevel");
        }
        else {
            // The 1f factor forces floating-point division: 30 of 120 points gives 0.25 rather
            // than an integer quotient of 0.
            giftLevelSlider.sliderValue = giftsVo.guildInfo.curGiftPoints * 1f / giftsVo.guildInfo.nextGiftLevelPoints;
            nextRequiredLabel.text = giftsVo.guildInfo.curGiftPoints + "/" + giftsVo.guildInfo.nextGiftLevelPoints;
        }
    }

    public void SetContent(GuildGiftsVO vo) {
        // A null VO, or one with no guildInfo, leaves the page as it was, old rows included.
        if (vo == null || vo.guildInfo == null) {
            return;
        }
        // Old rows go before new ones are spawned, so repeated calls don't stack lists.
        ClearList();
        giftsVo = vo;
        giftLevel.text = DataStr.getString("guild.gift.level") + " " + vo.guildInfo.giftLevel;
        SetSliderValue();
        resetTimeLabel.text = DataStr.getString("guild.gift.rule", vo.resetTime);
        foreach (GuildGiftItemVO item in vo.gifts) {
            if (item != null) {
                GuildGiftItem giftItem = Instantiate(itemPrefab) as GuildGiftItem;
                giftItem.transform.parent = giftGrid.transform;
                // Zero position and unit scale after reparenting; the grid's Reposition below does
                // the actual layout.
                giftItem.transform.localPosition = new Vector3(0, 0, 0);
                giftItem.transform.localScale = new Vector3(1, 1, 1);
                giftItem.SetContent(item, vo.guildInfo.curGiftPoints);

                giftItem.parentView = this;
                giftList.Add(giftItem);
            }
        }
        giftGrid.Reposition();

        leftItemCount = giftList.Count;
    }

    public void ShowGifts(GuildChestItemsVO vo) {
        // isfound picks between showing the chest contents and offering to reload the gift list
        // from the first page.
        if (vo.isfound) {
            chestGiftView.gameObject.SetActive(true);
            chestGiftView.SetContent(vo);
        }
        else {
            ConfirmationVO confirmVo = new ConfirmationVO(
                DataStr.getString("guild.gift.reset"),
				string.Empty,
                1,
                delegate(bool yes) {
                    if (yes) {
                        // Same request as the mediator's gift-tab request: start "0", LOOKUP_COUNT
                        // items.
                        gp.getGuildGifts("0", LOOKUP_COUNT.ToString());
                    }
                }, false
            );
			confirmVo.IngoreMask = true;
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmVo);
        }
    }

    public void CollectChestCallback(GameObject go) {
        chestGiftView.gameObject.SetActive(false);
        if (collectedItem != null) {
            collectedItem.Refresh();
        }
        collectedItem = null;
    }
}
