/*
 * Runs a minigame screen where the player picks one of three options. Begin sets up the art, cost
 * and labels for a MiniGameVO, and RefreshInfo decides whether a play costs tokens or gems. A
 * click on an option reaches actionHandler as ACTION_SELECT with a 1-based slot number, which is
 * kept in sel. When SetContent later supplies the rewards, a chain of tween callbacks flips the
 * chosen option, then the others, then pops up the reward dialog from the chosen slot. For
 * data.type 3 the options are prefabs loaded from an asset bundle, and each is driven through
 * SendMessage with a per-slot state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using ValnoVia.Core;

public class MiniGameView : MonoBehaviour
{
    public const string ACTION_CLOSE = "close";
    public const string ACTION_SELECT = "select";
    public const string ACTION_KEEP = "keep";
    public const string ACTION_DISCARD = "discard";


    public OTA_UITexture otaItemIcon;
    public UILabel seedNum;

    public UISprite costIcon;
    public OTA_UITexture otaCostIcon;
    public UILabel costNum;
    public UILabel costDesc;


    public GameObject[] options;
    public CommonReward RewardPrefab;
    public OTA_UITexture[] pumpkins;

    public UILabel rewardTitle;


    public GameObject popUpAnim;
    public GameObject confirmDialog;
    public GameObject confirm_reward;
    public GameObject confirm_pumpkin;

    public UILabel rewardDesc;
    public OTA_UITexture confirm_pumpkin_icon;
    public UILabel receivePumpkinDesc;

    public GameObject rewardObject;
    public UIPanel[] rewardPanels;

    CommonReward reward;
    public OTA_UITexture background;

    List<CommonReward> rewards = new List<CommonReward>();

    public IActionHandler actionHandler;

    Color color_sel = Color.white;
    Color color_normal = new Color(0.8f, 0.8f, 0.8f, 1);
    Color fontColor = new Color(0.99f, 0.95f, 0.83f, 1);

    /// <summary>
    /// The 1-based slot of the last clicked option, taken from the listener parameter i + 1. Every
    /// array lookup subtracts one from it.
    /// </summary>
    int sel;

    /// <summary>
    /// RefreshInfo sets this when the gem price is above the player's gems. While it is true, a
    /// click opens payment instead of playing.
    /// </summary>
    bool openPayment;
    DeckItemVO cardInfo;
    public GameObject mask;

    public Animation[] pumpkinAnim;
    /// <summary>
    /// RefreshInfo(refreshSeed: false) holds the data here so that EndPumpkinSeedAnim can update
    /// the count after the icon animation.
    /// </summary>
    MiniGameVO delayMiniGameVO;
    public GachaAdCard adCard;

    public UILabel minigameDesc;
    public UILabel confirmRewardDisclaimer;

    /// <summary>
    /// Empty for minigame ID 1 and otherwise the ID. It is appended to string-table keys so each
    /// minigame can have its own text.
    /// </summary>
    string suffix = string.Empty;
    GameObject miniGameOptionPrefab;
    public GameObject[] miniGameOptionRoot;
    GameObject[] miniGameOptionObj = new GameObject[3];
    /// <summary>
    /// Per-slot prefab state sent as "SetState". Begin sets it to 0, a click raises it to 1, and
    /// AutoOpenEgg or StartAnim_other raises it to 2.
    /// </summary>
    int[] optionState = new int[3];
    bool isPrefabOption;
    /// <summary>
    /// Static, so one loaded bundle is shared by every instance. ReleaseBundle unloads it before
    /// each new download.
    /// </summary>
    static AssetBundle bundle = null;
    public Animation[] prefabAnim;

    public void OnEnable()
    {
        // The idle animation first fires after 1 second and then every 3 seconds while enabled.
        // OnDisable cancels it along with any running download coroutine.
        InvokeRepeating("IdleAnimation", 1.0f, 3.0f);
    }

    public void OnDisable()
    {
        CancelInvoke("IdleAnimation");
        StopAllCoroutines();
    }

    public void IdleAnimation()
    {
        // The integer overload of Range excludes the upper bound, so index is 0, 1 or 2.
        int index = UnityEngine.Random.Range(0, 3);
        pumpkinAnim[index].Play();
        if (isPrefabOption)
        {
            prefabAnim[index].Play();
        }

        // The scuffle sound is muted while the confirm dialog is open, but the animation still
        // plays.
        if (!confirmDialog.activeInHierarchy)
        {
            SoundHelper.PlaySFX("UI/Minigame/ChestScuffle", 1);
        }
    }

    public void Awake()
    {
        for (int i = 0; i < options.Length; i++)
        {
            // Builds one reward widget per option under its panel. A separate widget for the popup
            // is built after the loop.
            CommonReward prefabReward = UnityEngine.Object.Instantiate(RewardPrefab) as CommonReward;
            prefabReward.transform.parent = rewardPanels[i].transform;
            prefabReward.transform.localPosition = Vector3.zero;
            prefabReward.transform.localScale = Vector3.one;
            rewards.Add(prefabReward);

            // The listener parameter is 1-based. OnClickPumpkin and OnPressPumpkin subtract one
            // before indexing.
            UIEventListener.Get(options[i]).parameter = i + 1;
            UIEventListener.Get(options[i]).onClick = OnClickPumpkin;
            UIEventListener.Get(options[i]).onPress = OnPressPumpkin;

            // Each option gets a TweenScale whose forward play squeezes its width to zero and
            // whose reverse play restores it. The flip steps in the Animation region rely on this
            // component being present.
            TweenScale tween = TweenScale.Begin(options[i], 0.1f, new Vector3(0,1,1));
            tween.ResetToBegin();
        }

        reward = UnityEngine.Object.Instantiate(RewardPrefab) as CommonReward;
        reward.transform.parent = rewardObject.transform;
        reward.transform.localPosition = Vector3.zero;
        reward.transform.localScale = Vector3.one;

        // The popup tweens are added disabled, so they run only when StartPopUp plays them. When
        // TweenPosition finishes it calls EndPopUp.
        TweenScale tScale = popUpAnim.AddComponent<TweenScale>();
        tScale.from = Vector3.zero;
        tScale.to = Vector3.one;
        tScale.duration = 0.15f;
        tScale.enabled = false;

        TweenPosition tPos = popUpAnim.AddComponent<TweenPosition>();
        tPos.to = Vector3.zero;
        tPos.duration = 0.15f;
        tPos.eventReceiver = gameObject;
        tPos.callWhenFinished = "EndPopUp";
        tPos.enabled = false;
    }

    public void Begin(MiniGameVO data, bool refreshSeed = true)
    {
        // Type 3 hides the textured pumpkins and downloads prefab options. Type 1 uses one texture
        // for all slots. Type 2 uses one texture per slot, for example ID 2 slot 3 loads
        // "MiniGame_option_2_3".
        isPrefabOption = (data.type == 3);
		if (isPrefabOption)
		{
			for (int i = 0; i < optionState.Length; i++)
			{
				optionState[i] = 0;
			}
			StartCoroutine(DownloadPrefabOption());
		}

        if (MiniGameProxy.miniGameID != 1)
        {
            suffix = MiniGameProxy.miniGameID.ToString();
        }
        else
        {
            suffix = string.Empty;
        }

        background.SetMiscRes("MiniGame_bg_" + MiniGameProxy.miniGameID, false, AssetPoolId.DEFAULT);
        otaItemIcon.SetMiscRes("MiniGame_ticket_s_" + MiniGameProxy.miniGameID, false, AssetPoolId.DEFAULT);
        otaCostIcon.SetMiscRes("MiniGame_ticket_s_" + MiniGameProxy.miniGameID, false, AssetPoolId.DEFAULT);

        confirm_pumpkin_icon.gameObject.SetActive(false);
        confirm_pumpkin_icon.SetMiscRes("MiniGame_ticket_" + MiniGameProxy.miniGameID, false, AssetPoolId.DEFAULT);

        minigameDesc.text = DataStr.getString("mg.harvestMain.desc" + suffix);
        confirmRewardDisclaimer.text = DataStr.getString("mg.harvestReceive.disclaimer" + suffix);

        RefreshInfo(data, refreshSeed);

        foreach (CommonReward reward in rewards)
        {
            reward.gameObject.SetActive(false);
        }

        for (int i = 0; i < pumpkins.Length; i++)
        {
            OTA_UITexture tex = pumpkins[i];
            if (isPrefabOption)
            {
                tex.gameObject.SetActive(false);
            }
            else
            {
                tex.gameObject.SetActive(true);

                if (data.type == 1)
                {
                    tex.SetMiscRes("MiniGame_option_" + MiniGameProxy.miniGameID, false, AssetPoolId.DEFAULT);
                }
                else if (data.type == 2)
                {
                    tex.SetMiscRes("MiniGame_option_" + MiniGameProxy.miniGameID + "_" + (i + 1), false, AssetPoolId.DEFAULT);
                }
            }
        }

        confirmDialog.SetActive(false);
        mask.SetActive(false);

        ColorPumpkin(0, color_normal, color_normal);

        // Cancels a popup still pending from the previous round so it cannot open over the reset
        // screen.
        CancelInvoke("StartPopUp");

        foreach (GameObject obj in options)
        {
            obj.GetComponent<TweenScale>().ResetToBegin();
        }

        popUpAnim.GetComponent<TweenScale>().enabled = false;
        popUpAnim.GetComponent<TweenPosition>().enabled = false;
    }

    public void SetContent(MiniGameVO data)
    {
        RefreshInfo(data);

        if (data.reward != null)
        {
            // Rewards are placed starting at the chosen slot and wrap around. With sel 2 and three
            // rewards, reward[0] goes to zero-based slot 1, reward[1] to slot 2 and reward[2] to
            // slot 0, so reward[0] sits under the clicked option and also fills the popup.
            int index = sel - 1;
            for (int i = 0; i < data.reward.Length; i++)
            {
                rewards[index].SetContentOld(data.reward[i]);
                index = (index + 1) % 3;
            }

            // pickup
            reward.SetContentOld(data.reward[0]);
            rewardDesc.text = data.GetRewardDesc();
            rewardTitle.text = data.GetRewardTitle();

            // Only the first card of the first reward is kept for OpenCardProfile. When there is
            // no card, cardInfo becomes null and OpenCardProfile sends nothing.
            if (data.reward[0].card != null && data.reward[0].card.Length > 0)
                cardInfo = data.reward[0].card[0];
            else
                cardInfo = null;
        }

        // The flip chain starts whether or not data.reward was set.
        StartAnim_select();
    }

    public void RefreshInfo(MiniGameVO data, bool refreshSeed = true)
    {
        int seed = 0;
        ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        // The displayed cost and payment state depend on this token count compared against
        // data.token.
        seed = proxy.GetItemCount(UseItemConfirmationVO.miniGameToken) ;

        // With refreshSeed false, the shown count keeps its old value and the data waits for
        // EndPumpkinSeedAnim.
        if (refreshSeed)
        {
            seedNum.text = seed.ToString();
        }
        else
        {
            delayMiniGameVO = data;
        }

        // With enough tokens, the token price is shown and payment is never opened. Otherwise the
        // gem price is shown, in red when the player cannot afford it.
        if (seed >= data.token)
        {
            costIcon.gameObject.SetActive(false);
            otaCostIcon.transform.parent.gameObject.SetActive(true);

            costNum.text = data.token.ToString();
            costDesc.text = DataStr.getString("mg.harvestMain.freeplay");
            openPayment = false;
            costNum.color = Color.white;
        }
        else
        {
            otaCostIcon.transform.parent.gameObject.SetActive(false);
            costIcon.gameObject.SetActive(true);

            costIcon.spriteName = "common_icon_gems";
            costIcon.MakePixelPerfect();
            costNum.text = data.gems.ToString();
            costDesc.text = DataStr.getString("mg.harvestMain.oneplay");

            openPayment = PlayerInfoProxy.GetPlayerInfo().gems < data.gems;


            costNum.color = (openPayment) ? Color.red : Color.white;
        }

        // This is the number of tokens still needed to reach the next multiple of data.token. For
        // token 5 and seed 7 it gives 5 - 2 = 3, and for seed 10 it gives 5, not 0.
        int amount = data.token - seed % data.token;

        receivePumpkinDesc.text = DataStr.getString("mg.harvestDismiss.desc" + suffix, amount.ToString());


        if (data.banner != null)
        {
            adCard.SetAdContent(data.banner);
            adCard.gameObject.SetActive(true);
        }
        else
        {
            adCard.gameObject.SetActive(false);
        }

        seedNum.color = fontColor;
    }

    public void OnClickPumpkin(GameObject obj)
    {
        // When the player is short of gems, any click opens the payment flow and no selection is
        // made.
        if (openPayment)
        {
            PaymentProxy proxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
            proxy.Payouts();
            return;
        }
        if (isPrefabOption)
		{
            // Prefab options ignore clicks until the download has created them.
            if (miniGameOptionObj[0] == null)
            {
                return;
            }

			// A slot already at state 1 or higher means a pick is under way, so further clicks are
			// dropped.
			for (int i = 0; i < optionState.Length; i++)
			{
				if (optionState[i] >= 1)
				{
					return;
				}
			}

			sel = (int)UIEventListener.Get(obj).parameter;
			optionState[sel - 1]++;
			UpdateStateOption();

			// The clicked prefab first shows state 1. After 0.8 s, AutoOpenEgg raises it to 2 and
			// sends the selection.
			Invoke("AutoOpenEgg", 0.8f);
		}
		else
		{
			sel = (int)UIEventListener.Get(obj).parameter;
			actionHandler.handleAction(ACTION_SELECT, sel, null);

			SoundHelper.PlaySFX("UI/Minigame/ChestOpen", 1);
		}
    }

    public void AutoOpenEgg()
    {
        optionState[sel - 1]++;
        actionHandler.handleAction(ACTION_SELECT, sel, null);
    }

    public void OnPressPumpkin(GameObject obj, bool pressed)
    {
        // Pressing grows the pumpkin texture to 242 and highlights it. Releasing returns it to 220
        // and sets every slot to the normal colour.
        int index = (int)UIEventListener.Get(obj).parameter;
        GameObject tex = pumpkins[index - 1].gameObject;

        if (pressed)
        {
            TweenScale tween = TweenScale.Begin(tex, 0.2f, new Vector3(242, 242, 1));
            tween.Play(true);

            ColorPumpkin(index - 1, color_sel, color_normal);
        }
        else
        {
            TweenScale tween = TweenScale.Begin(tex, 0.2f, new Vector3(220, 220, 1));
            tween.Play(true);

            ColorPumpkin(index - 1, color_normal, color_normal);
        }
    }

    /// <summary>
    /// The sel parameter here is zero-based and hides the field. Begin passes equal colours, so all
    /// slots show the normal colour.
    /// </summary>
    public void ColorPumpkin(int sel, Color selColor, Color unSelColor)
    {
        for (int i = 0; i < pumpkins.Length; i++)
        {
            if (i == sel)
            {
                pumpkins[i].texture.color = selColor;
            }
            else
            {
                pumpkins[i].texture.color = unSelColor;
            }
        }
    }

    public void OnClose()
    {
        actionHandler.handleAction(ACTION_CLOSE, null, null);
    }

    /// <summary>
    /// Closing the seed dialog starts the icon flight, and the count is refreshed later in
    /// EndPumpkinSeedAnim.
    /// </summary>
    public void OnCloseConfirm()
    {
        confirmDialog.SetActive(false);
        mask.SetActive(false);

        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        BeginPumpkinSeedAnim();
    }

    /// <summary>
    /// Each unchosen option's tween calls this when it finishes, so it can run several times.
    /// Cancelling first leaves a single StartPopUp, 0.5 s after the last call.
    /// </summary>
    public void OpenReward()
    {
        CancelInvoke("StartPopUp");
        Invoke("StartPopUp", 0.5f);
    }

    /// <summary>
    /// Shows the confirm dialog in its seed layout and rewinds the icon tweens so
    /// BeginPumpkinSeedAnim plays them from the start.
    /// </summary>
    public void OpenSeed()
    {
        rewardTitle.text = DataStr.getString("mg.harvestDismiss.title" + suffix);


        confirmDialog.SetActive(true);
        confirm_pumpkin.SetActive(true);
        confirm_reward.SetActive(false);

        mask.SetActive(true);

        confirm_pumpkin_icon.gameObject.SetActive(true);
        confirm_pumpkin_icon.GetComponent<TweenPosition>().ResetToBegin();
        confirm_pumpkin_icon.GetComponent<TweenScale>().ResetToBegin();
    }

    public void OnKeep()
    {
        actionHandler.handleAction(ACTION_KEEP, null, null);
    }

    public void OnDiscard()
    {
        actionHandler.handleAction(ACTION_DISCARD, null, null);
    }

    #region Animation

    /// <summary>
    /// First flip step: only the chosen option plays forward. The others are rewound with an empty
    /// callback so a callback left from an earlier round cannot fire.
    /// </summary>
    public void StartAnim_select()
    {
        for (int i = 0; i < options.Length; i++)
        {
            TweenScale tween = options[i].GetComponent<TweenScale>();
            tween.eventReceiver = gameObject;

            if (i == sel - 1)
            {
                tween.callWhenFinished = "OnAnimHalf_select";

                tween.ResetToBegin();
                tween.Play(true);
            }
            else
            {
                tween.callWhenFinished = string.Empty;
                tween.ResetToBegin();
            }
        }

        if (isPrefabOption)
        {
            UpdateStateOption();
        }
    }

    /// <summary>
    /// Second step: the chosen option flips back showing its reward instead of the pumpkin, and its
    /// finish calls StartAnim_other.
    /// </summary>
    public void OnAnimHalf_select()
    {
        TweenScale tween = options[sel - 1].GetComponent<TweenScale>();
        tween.callWhenFinished = "StartAnim_other";
        tween.Play(false);

        rewards[sel - 1].gameObject.SetActive(true);
        pumpkins[sel - 1].gameObject.SetActive(false);
    }

    /// <summary>
    /// Third step: the unchosen options flip forward, and prefab options move to state 2 with
    /// particles off.
    /// </summary>
    public void StartAnim_other()
    {
        for (int i = 0; i < options.Length; i++)
        {
            TweenScale tween = options[i].GetComponent<TweenScale>();
            tween.eventReceiver = gameObject;

            if (i != sel - 1)
            {
                tween.callWhenFinished = "OnAnimHalf_other";
                tween.ResetToBegin();
                tween.Play(true);

                if (isPrefabOption)
				{
					optionState[i] = 2;
					UpdateOptionParticle(i, false);
				}
            }
        }
        if (isPrefabOption)
		{
			UpdateStateOption();
		}
    }

    /// <summary>
    /// Runs once for each unchosen option whose tween finishes. It reveals their rewards and flips
    /// them back, and each flip-back calls OpenReward.
    /// </summary>
    public void OnAnimHalf_other()
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (i != sel - 1)
            {
                TweenScale tween = options[i].GetComponent<TweenScale>();
                tween.callWhenFinished = "OpenReward";
                tween.Play(false);
            }
        }

        for (int i = 0; i < rewards.Count; i++)
        {
            if (i != sel - 1)
            {
                rewards[i].gameObject.SetActive(true);
            }
        }


        for (int i = 0; i < pumpkins.Length; i++)
        {
            if (i != sel - 1)
            {
                pumpkins[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The popup grows from zero and slides to the centre from the chosen option's position,
    /// converted into this view's local space with z set to 0.
    /// </summary>
    public void StartPopUp()
    {
        popUpAnim.SetActive(true);

        confirmDialog.SetActive(true);
        confirm_reward.SetActive(true);
        confirm_pumpkin.SetActive(false);

        // position
        TweenPosition tPos = popUpAnim.GetComponent<TweenPosition>();
        Vector3 startPoint = gameObject.transform.worldToLocalMatrix.MultiplyPoint(options[sel - 1].transform.position);
        startPoint.z = 0;

        tPos.from = startPoint;
        tPos.ResetToBegin();
        tPos.Play(true);

        TweenScale tween = popUpAnim.GetComponent<TweenScale>();
        tween.ResetToBegin();
        tween.Play(true);
    }

    public void EndPopUp()
    {
        // The mask appears only after the slide has ended.
        mask.SetActive(true);
    }

    #endregion

    public void OpenCardProfile()
    {
        if (cardInfo != null)
            ApplicationFacade.Instance.SendNotification("showCardBrowser", cardInfo);
    }

    public void ResetPumpkinSeedAnim()
    {
        confirm_pumpkin_icon.gameObject.SetActive(false);
    }

    public void BeginPumpkinSeedAnim()
    {
        confirm_pumpkin_icon.GetComponent<TweenPosition>().Play(true);
        confirm_pumpkin_icon.GetComponent<TweenScale>().Play(true);
    }

    /// <summary>
    /// Hides the flying icon, pulses the seed count from 46 to 64 and back, then applies the held
    /// data with the count shown.
    /// </summary>
    public void EndPumpkinSeedAnim()
    {
        confirm_pumpkin_icon.gameObject.SetActive(false);
        SoundHelper.PlaySFX("UI/Minigame/KeyReceived", 1);

        TweenScale scaler = TweenScale.Begin(seedNum.gameObject, 0.2f, new Vector3(64, 64, 1));
        scaler.from = new Vector3(46, 46, 1);
        scaler.style = UITweener.Style.PingPongOnce;

        RefreshInfo(delayMiniGameVO);
    }

	/// <summary>
	/// ReleaseBundle first destroys the old option instances and unloads the previous bundle. On a
	/// download error the coroutine simply stops, leaving the options empty, so clicks on them stay
	/// ignored.
	/// </summary>
	IEnumerator DownloadPrefabOption()
	{
		string optionName = "MiniGame_option_prefab_" + MiniGameProxy.miniGameID;
		int version = GDSProxy.Instance.GetOTAResVersion(optionName, "4");
		string url = OTA_UITexture.GetMiscResURL(optionName);

        ReleaseBundle();
        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))//加载 
        {
            yield return www;
            if (www.error != null)
                yield break;		

            bundle = www.assetBundle;
            GameObject obj = bundle.mainAsset as GameObject;

            if (obj != null)
            {
                OnLoadPrefabComplete(obj);
            }
        }
	}

    public void ReleaseBundle()
    {
        for (int i = 0; i < miniGameOptionObj.Length; i++)
        {
            if (miniGameOptionObj[i] != null)
            {
                GameObject.Destroy(miniGameOptionObj[i]);
                miniGameOptionObj[i] = null;
            }
        }
        if (bundle != null)
        {
            bundle.Unload(true);
            bundle = null;
        }
    }

    public void OnLoadPrefabComplete(GameObject prefab)
    {
        // Creates one instance per root, each with a MiniGameOption added, then sends the current
        // states to them.
        for (int i = 0; i < miniGameOptionObj.Length; i++)
        {
            if (miniGameOptionObj[i] != null)
            {
                GameObject.Destroy(miniGameOptionObj[i]);
            }

            GameObject egg = UnityEngine.Object.Instantiate(prefab) as GameObject;
            egg.transform.parent = miniGameOptionRoot[i].transform;
            egg.transform.localPosition = Vector3.zero;
            egg.transform.localScale = Vector3.one;

            egg.AddComponent<MiniGameOption>();

            miniGameOptionObj[i] = egg;
        }
		UpdateStateOption();
    }
    void UpdateStateOption()
    {
        for (int i = 0; i < optionState.Length; i++)
        {
            if (miniGameOptionObj[i] != null)
            {
                // DontRequireReceiver means an instance with no SetState handler raises no error.
                miniGameOptionObj[i].SendMessage("SetState", optionState[i], SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    void UpdateOptionParticle(int index, bool bParticle = true)
    {
        miniGameOptionObj[index].SendMessage("ActiveParticle", bParticle, SendMessageOptions.DontRequireReceiver);
    }
}
