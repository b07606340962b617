/*
 * Fills the post-raid result screen from a GuildBossResult: guild crest, boss and leader
 * portraits, the player's performance, rank and reward group, the boss countdown and the dice-roll
 * panel. Awake must run before SetContent, because SetContent writes into the crest instance Awake
 * creates. The one roll button sends "roll" while rollNum is 0 and "reEnter" once a roll number
 * exists. The roll countdown running out also sends "reEnter". Every action goes through
 * actionHandler and is dropped when it is unset.
 */
using UnityEngine;
using ValnoVia.Core;

public class GuildBossResultView : MonoBehaviour
{
    public IActionHandler actionHandler;

    public CommonList groupList;
    public GameObject rollPanel;
    public UILabel rollNum;
    public GameObject rollNumObj;
    public UILabel buttonTxt;
    public CountDown countdown;
	public GuildCrest crestPrefab;
	public GameObject crestRoot;
    /// <summary>
    /// Created once in Awake and refilled by every SetContent call.
    /// </summary>
    private GuildCrest crestObject;

    public OTA_UITexture bossIcon;
    public UILabel battleResult;
    public OTA_UITexture playerIcon;
    public UILabel myPerformance;
    public UILabel myCombatRank;
    public UILabel myRewardGroup;
    public CountDown bossCountDown;

    private GuildBossResult data;

    public void Awake()
    {
        // The root's scale is set to one while the crest is parented and then restored. The
        // instance keeps its prefab scale as its local scale and is then scaled with the root.
        Vector3 tempVec = crestRoot.transform.localScale;
        crestRoot.transform.localScale = Vector3.one;
        crestObject = Instantiate(crestPrefab) as GuildCrest;
        crestObject.transform.parent = crestRoot.transform;
        crestObject.transform.localPosition = Vector3.zero;
        crestRoot.transform.localScale = tempVec;
    }

    public void SetContent(GuildBossResult vo)
    {
        data = vo;

		var crestVo = new CrestSetting();
		crestVo.crestBaseColor = vo.crest.crestBaseColor;
		crestVo.crestEmblem = vo.crest.crestEmblem;
		crestVo.crestPrimaryColor = vo.crest.crestPrimaryColor;
		crestVo.crestStyleId = vo.crest.crestStyleId;
		crestObject.SetContent(crestVo);

        // boss
        bossIcon.SetLatestCardRes(vo.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false);
        groupList.SetContent(vo.groups, null);

        // roll
        rollNum.text = vo.rollNum.ToString();
        // A rollNum of 0 means no roll yet, so the number is hidden and the button offers the
        // roll. Any other value shows the rolled number, and the button offers the full list.
        if(vo.rollNum == 0)
        {
            rollNumObj.SetActive(false);
            buttonTxt.text = DataStr.getString("guild.boss.list_roll");            
        }
        else
        {
            rollNumObj.SetActive(true);
            buttonTxt.text = DataStr.getString("guild.boss.list_viewAll");
        }

        // The panel needs a ranked player (my present and rank not -1), plus either isRoll or,
        // before any roll, time left to roll. For example, rollNum 0, leftRollTime 0 and isRoll
        // false hide it.
        rollPanel.SetActive(vo.my != null && vo.my.rank != -1 && (vo.isRoll || (vo.rollNum == 0 && vo.leftRollTime > 0)));
        countdown.CountDownSecond = vo.leftRollTime;
        countdown.gameObject.SetActive(vo.rollNum == 0);

        // report
        int leaderCard = (PlayerInfoProxy.GetPlayerInfo() as PlayerInfo).leaderCard.imgID;
        playerIcon.SetLatestCardRes(leaderCard.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false);

        if(vo.my != null && vo.my.rank != -1)
        {
            myPerformance.text = vo.my.performance.ToString();
            myCombatRank.text = vo.my.rank.ToString();
            // group is zero-based while the text keys start at 1, so group 0 reads
            // guild.boss.rewardGroup_1.
            myRewardGroup.text = DataStr.getString("guild.boss.rewardGroup_" + (vo.group + 1));
        }
        else
        {
            myPerformance.text = "-";
            myCombatRank.text = "-";
            myRewardGroup.text = "-";
        }

        battleResult.text = DataStr.getString("guild.boss.result_" + vo.bossResult);
        // Zero or negative remaining time gives the boss countdown 0.
        if(vo.leftDieTime > 0)
        {
            bossCountDown.CountDownSecond = vo.leftDieTime;
        }
        else
        {
            bossCountDown.CountDownSecond = 0;
        }
    }

    private void OnClose()
    {
        if(actionHandler != null)
        {
            actionHandler.handleAction("close", null, null);
        }
    }

    private void OnRoll()
    {
        if(actionHandler != null)
        {
            // Reads the data stored by the last SetContent, so a click must come after one.
            if (data.rollNum == 0)
            {
                actionHandler.handleAction("roll", null, null);
                SoundHelper.PlaySFX("SFX/GuildRaid/RollDice", 1);
            }
            else
            {
                actionHandler.handleAction("reEnter", null, null);
            }
        }
    }

    private void OnCountdownOver()
    {
        if(actionHandler != null)
        {
            actionHandler.handleAction("reEnter", null, null);
        }
    }
}
