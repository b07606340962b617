/*
 * One reward tier marker on the daily quest progress bar: its score label plus an unfinished or
 * claimed overlay, or a scale tween when the reward can be taken. Clicking it sends
 * "module_daily_quest_detail" with its DailyQuestRewardVO, which DailyRewardDetailMediator handles
 * by opening the detail pop-up.
 */
using UnityEngine;

public class DailyQuestRewardItem : MonoBehaviour
{
	private DailyQuestRewardVO vo;

    public UILabel score;

    public GameObject noFinish;

    public GameObject isClaim;

    public TweenScale tweener;
    
	void Start () 
	{
        UIEventListener ui = this.gameObject.GetComponent<UIEventListener>();
        ui.onClick += DisplayDetail;
	}

    private void DisplayDetail(GameObject obj)
    {
        ApplicationFacade.Instance.SendNotification("module_daily_quest_detail", vo);
    }

	void Update () 
	{
		
	}

	public void SetContent(DailyQuestRewardVO vo)
    {
        this.vo = vo;
        // Both overlays and the tween are reset first, so a reused item keeps nothing from its
        // last state; an unknown state shows neither overlay.
        score.text = vo.score + string.Empty;
        noFinish.SetActive(false);
        isClaim.SetActive(false);
        if (tweener != null)
        {
            tweener.enabled = false;
        }
        switch (vo.state)
        {
            case DailyQuestProxy.REWARD_STATE_NOFINISH:
                noFinish.SetActive(true);
                break;
            case DailyQuestProxy.REWARD_STATE_FINISH:
                if (tweener!=null)
                {
                    tweener.enabled = true;
                    // Play(true) runs the tween forward.
                    tweener.Play(true);
                }
                noFinish.SetActive(false);
                break;
            case DailyQuestProxy.REWARD_STATE_CLAIMED:
                isClaim.SetActive(true);
                break;
            default:
                break;
        }
    }
}
