/*
 * Drives a collapsible side button bar. One second after start it plays the slide tween in its
 * current direction. After that, the indicator reverses the direction only once the previous tween
 * has reported finishing through OnAniFinish. Most other handlers play a tap sound and then call a
 * proxy fetched from the application facade, or send a facade notification. Three of them also set
 * a PlayerPrefsProxy flag, so later badge refreshes show counts instead of the "new" label.
 */
using UnityEngine;

public class HomeButtonChain : MonoBehaviour
{
    public TweenPosition ani;
    /// <summary>
    /// Starts false, so the indicator is ignored until the first tween finishes and OnAniFinish
    /// sets it. It is cleared again on every accepted toggle.
    /// </summary>
    private bool bCanClick;
    public Transform facebookButton;
    /// <summary>
    /// Direction handed to the tween. True goes with the open sound and false with the close sound.
    /// It starts true, so the first play opens the bar.
    /// </summary>
    private bool playFlag = true;
    public InboxTip TipsView;

    private void Start()
    {
        FPSDisplay.SetTimeout(1000, delegate {
            // Rewinds the tween before playing so the first run always starts from its begin
            // position.
            ani.ResetToBegin();
            ani.Play(this.playFlag);
            if (this.playFlag)
            {
                SoundHelper.PlaySFX("UI/Sidebar/Left/Open", 1);
            }
            else
            {
                SoundHelper.PlaySFX("UI/Sidebar/Left/Close", 1);
            }
        });
    }

    public void HideFacebookButton()
    {
        if (FB.IsLoggedIn)
        {
            this.facebookButton.gameObject.SetActive(false);
        }
    }

    public void OnGiftBoxButtonClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap", 1);
        GiftBoxProxy retrieveProxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
        retrieveProxy.GetGiftBox();
    }

    public void OnInboxButtonClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap", 1);
        ApplicationFacade.Instance.SendNotification("module_inbox", null, null);
    }

    public void OnDailyQuestButtonClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap", 1);
        DailyQuestProxy retrieveProxy = ApplicationFacade.Instance.RetrieveProxy(DailyQuestProxy.NAME) as DailyQuestProxy;
        retrieveProxy.GetDailyQuestList();
        PlayerPrefsProxy proxy2 = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // The flag only ever moves from false to true here. Once set, the home badge stops showing
        // "new" for daily quests.
        if (!proxy2.ShowDailyQuest)
        {
            proxy2.ShowDailyQuest = true;
        }
    }

    public void OnAchievementEntranceButtonClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap", 1);
        AchievementProxy retrieveProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
        retrieveProxy.GetAchievements();
        PlayerPrefsProxy proxy2 = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        if (!proxy2.ShowNewAchieve)
        {
            proxy2.ShowNewAchieve = true;
        }
    }

    public void OnFaceBookLoginButtonClick()
    {
        ApplicationFacade.Instance.SendNotification("module_privetor_facebook", null, null);
    }

    public void OnInventoryButtonClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap", 1);
        ItemProxy retrieveProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        retrieveProxy.OpenInventory(1);
        PlayerPrefsProxy proxy2 = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        if (!proxy2.ShowNewInventory)
        {
            proxy2.ShowNewInventory = true;
        }
    }

    public void OnAniFinish()
    {
        this.bCanClick = true;
    }

    public void OnIndicatorClick()
    {
        // Drops taps until OnAniFinish re-enables them, so each toggle waits for the previous
        // slide to complete.
        if (this.bCanClick)
        {
            this.bCanClick = false;
            // Flipped before playing, so the tween and the sound both use the new state. From open
            // (true), a tap plays false with the close sound.
            this.playFlag = !this.playFlag;
            this.ani.Play(this.playFlag);
            if (this.playFlag)
            {
                SoundHelper.PlaySFX("UI/Sidebar/Left/Open", 1);
            }
            else
            {
                SoundHelper.PlaySFX("UI/Sidebar/Left/Close", 1);
            }
        }
    }
}
