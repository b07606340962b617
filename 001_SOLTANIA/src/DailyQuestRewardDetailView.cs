/*
 * Pop-up that lists the rewards of one daily quest reward tier and offers close and claim buttons.
 * SetContent builds one ItemDetail per reward and per card from the DailyQuestRewardVO, parents
 * them under RewardsListRoot and lays them out two per row. Button clicks become "close" and
 * "claim" actions on actionHandler, which DailyRewardDetailMediator sets. After a claim reply,
 * SetClaimButtonActive marks the shared VO claimed and broadcasts a reward refresh. ReleaseItems
 * destroys the built items when the pop-up closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValnoVia.Core;
using PureMVC.Interfaces;

public class DailyQuestRewardDetailView : MonoBehaviour
{
	public const string AC_CLOSE = "close";
    public const string AC_CLAIM = "claim";
    
    public ItemDetail ItemPrefab;

    public GameObject RewardsListRoot;

    public GameObject CloseTrigger;

    public GameObject ClaimTrigger;
	
	public IActionHandler actionHandler;

    List<GameObject> RewardsList;

    private bool bHasCardReward = false;

    /// <summary>
    /// The same object the clicked DailyQuestRewardItem sent, so changing its state here also
    /// changes what the quest screen shows.
    /// </summary>
    private DailyQuestRewardVO dailyQuestRewardVO;

    /// <summary>
    /// Set on the first SetContent so the button listeners are wired only once.
    /// </summary>
    bool Init = false;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	public void SetContent(DailyQuestRewardVO vo)
	{
		// A null VO leaves the previous content, buttons and listeners as they were.
		if (vo == null)
        {
            return;
        }
        
        AddTriggerListener();
        
        dailyQuestRewardVO = vo;
        // The claim button shows only while state equals 1.
        ClaimTrigger.SetActive(vo.state == 1);
        List<GDS_CardVO> cards = new List<GDS_CardVO>();
        List<RewardBaseVO> rewards = new List<RewardBaseVO>();
        vo.GetRewards(ref cards, ref rewards);
        
        if (RewardsList == null)
        {
            RewardsList = new List<GameObject>();
        }
        else
        {
            // Only drops the references; the old GameObjects stay under the root until
            // ReleaseItems destroys them.
            RewardsList.RemoveRange(0, RewardsList.Count);
        }
        
        // Non-card rewards are added before cards, so they take the first layout slots.
        foreach (RewardBaseVO rewardVO in rewards)
        {
            ItemDetail newItem = Instantiate(ItemPrefab) as ItemDetail;
            rewardVO.fixData();
            AttachRewardItem(newItem.gameObject);
            newItem.SetContent(rewardVO);
        }
        
        foreach (GDS_CardVO cardVO in cards)
        {
            ItemDetail newItem = Instantiate(ItemPrefab) as ItemDetail;
            DeckItemVO itemVO = cardVO.ToDeckItemVO();
            itemVO.count=cardVO.count;
            AttachRewardItem(newItem.gameObject);
            newItem.SetContent(itemVO);
            bHasCardReward = true;
        }
        
        ItemsAutoLayout();
	}

    private void AttachRewardItem(GameObject obj)
    {
        RewardsList.Add(obj);
        Vector3 orignPos = obj.transform.localPosition;
        Vector3 orignScale = obj.transform.localScale;
        // Setting transform.parent keeps the world position, so the saved local position and scale
        // are put back after reparenting.
        obj.transform.parent = RewardsListRoot.transform;
        // The -500 depth lasts only until ItemsAutoLayout sets z to 0.
        obj.transform.localPosition = new Vector3(orignPos.x, orignPos.y, -500);
        obj.transform.localScale = orignScale;
    }

    private void ItemsAutoLayout()
    {
        float startX = 0.0f;
        float startY = 0.0f;
        
        for (int i = 0; i < RewardsList.Count; ++i)
        {
            GameObject obj = RewardsList[i];
            // Skipped items still advance i, so they still count toward the two-per-row break.
            if (!obj.activeInHierarchy)
            {
                continue;
            }
            
            obj.transform.localPosition = new Vector3(startX, startY, 0.0f);
            float width = NGUIMath.CalculateRelativeWidgetBounds(obj.transform).size.x;
            startX += width+10;

            // Two items per row: with widths of 100, item 0 goes to (0,0), item 1 to (110,0), then
            // y drops 130 and item 2 starts at (0,-130).
            if((i+1)%2 == 0)
            {
                startY -= 130f;
                startX =0;
            }
            
        }
    }

    void AddTriggerListener()
    {
        if (Init)
        {
            return;
        }
        Init = true;
        CloseTrigger.SetActive(true);
        UIEventListener closeTrigger = CloseTrigger.GetComponentInChildren<UIEventListener>();
        UIEventListener claimTrigger = ClaimTrigger.GetComponentInChildren<UIEventListener>();
        // Plain assignment replaces any handler already on the listener instead of adding to it.
        closeTrigger.onClick = OnCloseClicked;
        // No claim listener is found when the claim object has none or is inactive, and then only
        // close is wired.
        if (claimTrigger != null)
        {
            claimTrigger.onClick = OnClaimClicked;
        }
    }

    public void ReleaseItems()
    {
        // Passing true also collects inactive items, so hidden rewards are cleaned and destroyed
        // too.
        ItemDetail[] items = this.GetComponentsInChildren<ItemDetail>(true);
        foreach (ItemDetail item in items)
        {
            HDebug.Log("ITEM CLEAR\n");
            item.Clean();
            DestroyObject(item.gameObject);
        }
    }

    public void OnCloseClicked(GameObject obj = null)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(AC_CLOSE, null, this);
        }
    }

    public void SetClaimButtonActive(bool value)
    {
        // False is passed after a successful claim; the refresh notification makes the quest
        // mediator redraw its reward items and update the seed.
        if (!value)
        {
            dailyQuestRewardVO.state = DailyQuestProxy.REWARD_STATE_CLAIMED;
            ApplicationFacade.Instance.SendNotification("refresh_dailyquest_reward");
        }
        ClaimTrigger.SetActive(value);
    }

    private void OnClaimClicked(GameObject obj)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(AC_CLAIM, dailyQuestRewardVO, this);
        }
    }
}
