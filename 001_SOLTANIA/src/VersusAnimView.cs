/*
 * Fills and animates the pre-battle versus screen: the player's hero on the left, and on the right
 * either a boss or the first rival found among several opponent kinds. SetContent sets cards,
 * borders, stats, names and combo icons, then starts BeginBounceNum, which after 1.8 s either
 * reports "EndAnimation" at once or, for a boss whose mutate is 2 or more, shows the multiplier
 * and bounces ATK and HP up to full. BeginBattle plays the leave animation and reports "enter";
 * JumpPage reports "PopView" a second later. All events go out through onEvent, and disabling the
 * object stops pending coroutines and invokes.
 */
using UnityEngine;
using System.Collections;

public class VersusAnimView : MonoBehaviour
{
    // Card
    public OTA_UITexture leftCard;
    public OTA_UITexture rightCard;

    // Border
    public EXT_UITiledSprite borderLeft;
    public EXT_UITiledSprite borderRight;

    // Animation
    public Animation enterAnim;

    public UILabel leftATK;
    public UILabel leftHP;
    public EXT_BounceNum rightATK;
    public EXT_BounceNum rightHP;
    public UILabel multiTimes;

    public TweenColor rightATK_color;
    public TweenColor rightHP_color;

    // Time
    public GameObject leftTimeObj;
    public UILabel leftTime;
    /// <summary>
    /// Remaining boss time in seconds; CountDownTime shows it and then lowers it by one each tick.
    /// </summary>
    public int leftTimeSeconds = 0;

    // Combo
    public OTA_UITexture[] leftCombo;
    /// <summary>
    /// Indexed as team times four plus slot, so each combo array needs twelve entries for the three
    /// teams.
    /// </summary>
    public OTA_UITexture[] rightCombo;
    public GameObject[] leftTeam;
    public GameObject[] rightTeam;

    public GameObject[] leftNoCombo;
    public GameObject[] rightNoCombo;

    public GameObject vsSprite;

    /// <summary>
    /// Receives "EndAnimation", "enter" and "PopView"; it must be set before SetContent and
    /// JumpPage, since BeginBounceNum and DelayPop call it directly.
    /// </summary>
    public System.Action<string> onEvent;

    private VersusVO data_;

    public UILabel LeftName;
    public UILabel RightName;

    public void Awake()
    { 
    }

    public void SetContent(VersusVO data)
    {
        data_ = data;

        VersusSideVO enemyData = null;
        VersusSideVO myData =  data.self;

        string strTexName = myData.hero.imgID.ToString();
        int t = GDSProxy.Instance.GetOTAResVersion(strTexName, "0");
        leftCard.SetCardRes(strTexName, Card.CardSizeT.SIZE_640_960, t, AssetPoolId.CARD_640, false, myData.hero.IsFoil);
        borderLeft.spriteName = BorderSpriteName.getSpriteByBorderType2( myData.hero.borderType );

        leftATK.text = myData.hero.ATK.ToString();
        leftHP.text = myData.hero.HP.ToString();

        string enemyTexName;
        // A boss takes priority over any rival fields; enemyData then stays null, so the right
        // card is drawn without foil and its border comes from the card table instead.
        if (data.boss != null)
        {
            GDSProxy gProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
            GDS_CardVO cardData = gProxy.gds_GetCard(data.boss.cardId);
            if (cardData != null) 
            {
                borderRight.spriteName = BorderSpriteName.getSpriteByBorderType2(cardData.borderType);
            }

            enemyTexName = data.boss.cardImgID.ToString();
            // A mutated boss first shows its stats divided by mutate, and BeginBounceNum later
            // bounces them to the full values: ATK 300 with mutate 3 starts at 100.
            if (data.boss.mutate < 2)
            {
                rightATK.ResetTo(data.boss.ATK);
                rightHP.ResetTo(data.boss.HP);
            }
            else
            {
                rightATK.ResetTo(data.boss.ATK / data.boss.mutate);
                rightHP.ResetTo(data.boss.HP / data.boss.mutate);
            }

            leftTimeSeconds = data.boss.downCountInt;

            // "-1" shows the undying text with no countdown; otherwise the given text is shown
            // and, if seconds remain, CountDownTime takes over after one second and repeats every
            // second.
            if (data.boss.downCount == "-1")
            {
                leftTime.text = DataStr.getString("boss.downcount.undying");
            }
            else
            {
                leftTime.text = data.boss.downCount;

                if (data.boss.downCountInt > 0)
                {
                    InvokeRepeating("CountDownTime", 1, 1);
                }
            }

            // Only show time on boss rival
            leftTimeObj.SetActive(true);
            leftTime.gameObject.SetActive(true); 
            multiTimes.gameObject.SetActive(false);

            if (DServerConnection.enableFTEServer)
            {
                LeftName.text = FTEProxy.playerName;
            }
            else
            {
                LeftName.text = data.playerInfo.name;
            }

            RightName.text = DataStr.getString("boss.name." + data.boss.bossId);
        }
        else
        {
            enemyData = new VersusSideVO();

            // The first non-null opponent kind wins, in this order; if none is set, an empty side
            // object is used.
            if (data.rival != null)
            {
                enemyData = data.rival;
            }
            else if (data.robotBoss != null)
            {
                enemyData = data.robotBoss;
            }
            else if (data.rivalGuild != null)
            {
                enemyData = data.rivalGuild;
            }
            else if (data.rivalCastle != null)
            {
                enemyData = data.rivalCastle;
            }
            else if (data.rivalCastleNpc != null)
            {
                enemyData = data.rivalCastleNpc;
            }
            else if (data.rivalCastleGarrisons != null)
            {
                enemyData = data.rivalCastleGarrisons;
            }

            enemyTexName = enemyData.hero.imgID.ToString();

            rightATK.ResetTo(enemyData.hero.ATK);
            rightHP.ResetTo(enemyData.hero.HP);

            leftTimeObj.SetActive(false);
            leftTime.gameObject.SetActive(false); 
            multiTimes.gameObject.SetActive(false);

            LeftName.text = data.playerInfo.name;
            RightName.text = DataStr.getString("card.name." + enemyData.hero.id);
        }

        t = GDSProxy.Instance.GetOTAResVersion(enemyTexName, "0");
        bool isEnemyFoil = false;
        if (enemyData != null && enemyData.hero != null)
        {
            isEnemyFoil  = enemyData.hero.IsFoil;
        }
        rightCard.SetCardRes(enemyTexName, Card.CardSizeT.SIZE_640_960, t, AssetPoolId.CARD_640, false, isEnemyFoil);
        if (enemyData != null && enemyData.hero != null)
        {
            borderRight.spriteName = BorderSpriteName.getSpriteByBorderType2(enemyData.hero.borderType);
        }

        // Three teams of up to four combos per side: team i slot j lives at i*4+j, so team 1 slot
        // 2 is index 6. Team markers show only when that team's combo array exists, and slots past
        // its length stay hidden.
        for (int i = 0; i < 3; i++)
        {
            leftTeam[i].SetActive(myData != null && myData.selfCombos != null && myData.selfCombos[i] != null);
            rightTeam[i].SetActive(enemyData != null && enemyData.selfCombos != null && enemyData.selfCombos[i] != null);

            for (int j = 0; j < 4; j++)
            {
                OTA_UITexture combo = leftCombo[i * 4 + j];
                combo.gameObject.SetActive(false);
                if (myData != null && myData.selfCombos != null && myData.selfCombos[i] != null && j < myData.selfCombos[i].Length)
                {
                    combo.SetComboIcon(myData.selfCombos[i][j].skill.ToString());
                    combo.gameObject.SetActive(true);
                }

                combo = rightCombo[i * 4 + j];
                combo.gameObject.SetActive(false);
                if (enemyData != null && enemyData.selfCombos != null && enemyData.selfCombos[i] != null && j < enemyData.selfCombos[i].Length)
                {
                    combo.SetComboIcon(enemyData.selfCombos[i][j].skill.ToString());
                    combo.gameObject.SetActive(true);
                }
            }
        }

        // A non-empty rivalName replaces whichever right-side name was set above.
        if (! string.IsNullOrEmpty(data.rivalName))
        {
            PrideRo.Utils.SetLabel(RightName, data.rivalName);
        }

        StartCoroutine(BeginBounceNum());
    }

    public void CountDownTime()
    {
        // The value is shown before it is decremented, so the display reaches 0; at 0 or below it
        // clamps, and CancelInvoke with no name stops every Invoke on this component, including a
        // pending DelayPop.
        if (leftTimeSeconds <= 0)
        {
            leftTimeSeconds = 0;
            CancelInvoke();
        }

        leftTime.text = ABP.ComputeTimeString(leftTimeSeconds);
        leftTimeSeconds--;
    }

    public void OnEnable()
    {
        enterAnim.Play("VersusEnter");
        vsSprite.SetActive(true);
    }

    public void OnDisable()
    {
        StopAllCoroutines();
        CancelInvoke();
    }

    public void BeginBattle()
    {
        StartCoroutine(BeginAnim());
    }

    public IEnumerator BeginAnim()
    {
        // The sound plays 0.4 s after the leave animation starts and "enter" is sent 1.1 s later,
        // 1.5 s in all.
        enterAnim.Play("VersusLeave");
        vsSprite.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        SoundHelper.PlaySFX("UI/Button/Battle", 1);

        yield return new WaitForSeconds(1.1f);
        if (onEvent != null)
            onEvent("enter");
    }

    public IEnumerator BeginBounceNum()
    {
        multiTimes.gameObject.SetActive(false);

        // Both stat colour tweens go back to their start so a later Play runs from the beginning.
        rightATK_color.ResetToBegin();
        rightHP_color.ResetToBegin();

        yield return new WaitForSeconds(1.8f);

        // No boss, or mutate below 2, means the stats are already final, so only the end event is
        // sent.
        if (data_.boss == null || data_.boss.mutate < 2)
        {
            onEvent("EndAnimation");
            yield break;
        }

        multiTimes.gameObject.SetActive(true);

        rightATK_color.Play(true);
        rightHP_color.Play(true);

        multiTimes.text = "x" + data_.boss.mutate.ToString();
        rightATK.SetNumber(data_.boss.ATK, 1.5f);
        rightHP.SetNumber(data_.boss.HP, 1.5f);

        onEvent("EndAnimation");
    }

    public void JumpPage()
    {
        Invoke("DelayPop", 1f);
    }

    private void DelayPop()
    {
        onEvent("PopView");
    }
}
