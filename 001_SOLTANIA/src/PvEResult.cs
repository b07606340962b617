/*
 * Fills the PvE battle result screen from a PVEInfoVO. It shows up to four result rows:
 * experience, gold and fp counts, then a city-event item or a scoring item. It also shows up to
 * three dropped-item icons. SetContent creates the row and icon objects on its first call, reuses
 * them afterwards and lays them out again at the end of each call. While enabled, the screen
 * registers Close as its escape response; Close and OnHomeClick only send notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRo;
using System;


public class PvEResult : MonoBehaviour
{
    public PVEResultItem resultItemPrefab;		//预设
	public LevelUpRewardItem rewardItemPrefab;	//预设
	public GameObject resultItemRoot;			//ancer
	public GameObject rewardItemRoot;			//ancer
	public UILabel NoRewardDescLabel;			//没有奖励提示文本
		
	/// <summary>
	/// Four rows built once in SetContent; index 3 is kept for the scoring row used when showClick
	/// is set.
	/// </summary>
	private List<PVEResultItem> resultItemList;	//PvE战报条目集合
	private List<LevelUpRewardItem> rewardItemList;	//奖励物品集合
	
	/// <summary>
	/// Parallel arrays indexed by row 0–2 (experience, gold, fp); the winner selects victory or
	/// defeat keys, and rows 1 and 2 share description keys in both cases.
	/// </summary>
	private string[] victoryTitles;
	private string[] defeatTitles;
	private string[] victoryDescriptions;
	private string[] defeatDescriptions;
	private string[] spriteNames;
	
	/// <summary>
	/// Awake sets these three to 120, 85 and 100 whatever values they held before.
	/// </summary>
	public int ResultItemRowSpace3;	//PvE战报3条目行间隔距离
	public int ResultItemRowSpace4;	//PvE战报4条目行间隔距离
	public int RewardItemSpace;		//PvE奖励条目间隔距离
	
	/// <summary>
	/// Row pitch for the current result: 120 for three rows, 85 when the fourth scoring row shows,
	/// so rows end at y = -240 or y = -255.
	/// </summary>
	private int rowSpace;

    public GameObject bottomBar;
    private bool bBackForAndroid;
    public void Awake()
    {
		victoryTitles = new string[] { "pve.result.victory","pve.result.gold","pve.result.summon" };
		defeatTitles = new string[] { "pve.result.defeated","pve.result.gold","pve.result.summon" };
		spriteNames = new string[] { "common_icon_exp", "common_icon_gold_b", "common_icon_fp_b" };
		victoryDescriptions = new string[] { "pve.result.victorydesc", "pve.result.golddesc", "pve.result.summondesc" };
		defeatDescriptions = new string[] { "pve.result.defeatdesc", "pve.result.golddesc", "pve.result.summondesc" };

		ResultItemRowSpace3 = 120;
		ResultItemRowSpace4 = 85;
		RewardItemSpace = 100;
    }
	
	public void Start()
	{
	}

    public void SetContent(PVEInfoVO vo)
    {
		//填充资源条目
		int[] counts = retrieveCounts(vo);
		int _CountLength = counts.Length;
		
		rowSpace = ResultItemRowSpace3;
		if (vo.showClick)
		{
			rowSpace = ResultItemRowSpace4;
		}
		
		if(resultItemList == null)
		{
			resultItemList = new List<PVEResultItem>();
			// All four rows are made even when fewer are used; their positions are set again at
			// the end of SetContent with the latest rowSpace.
			for(int i=0; i<4; i++)
			{
				PVEResultItem item = GameObject.Instantiate(resultItemPrefab) as PVEResultItem;
				item.transform.parent = resultItemRoot.transform;
				item.transform.localPosition = new Vector3(0, -i*rowSpace, -1);
				item.transform.localScale = Vector3.one;
				resultItemList.Add(item);
			}
		}
		
		// A city boss or any extraCityEvent reward limits the standard rows to two, experience and
		// gold, so that row 2 can hold the city item.
		bool bExtraCityEvent = (vo.battle.boss.type == "city") || (vo.rewards != null && vo.rewards.extraCityEvent != null);
		if (bExtraCityEvent)
		{
			_CountLength = 2;
		}
		else
		{
			_CountLength = 3;
		}
		
		
		// counts always has three entries, so a _CountLength of 2 or 3 stays in range.
		for(int j=0; j<_CountLength; j++)
		{
			PVEResultItem.PVEResultItemDataStruct data = new PVEResultItem.PVEResultItemDataStruct();
			// A winner of "self" means victory; any other value selects the defeat keys.
			data.Title = DataStr.getString(vo.battle.winner == "self" ? victoryTitles[j]  : defeatTitles[j]);
			data.Description = DataStr.getString(vo.battle.winner == "self" ? victoryDescriptions[j] : defeatDescriptions[j]);
			data.Count = counts[j];
			data.SpriteName = spriteNames[j];
			resultItemList[j].gameObject.SetActive(true);			//开启条目
			resultItemList[j].SetContent(data);
		}
		
		if (bExtraCityEvent)
		{
			if (vo.rewards != null && vo.rewards.extraCityEvent != null)
			{
				PVEResultItem.PVEResultItemDataStruct data = new PVEResultItem.PVEResultItemDataStruct();				
				string titleKey = string.Empty;
				string msgKey = string.Empty;
				string textName = string.Empty;
				int itemId = vo.rewards.extraCityEvent.id;
				// titleKey becomes the row title, textName the description and msgKey the icon.
				ResourcePathConfig.ItemPathConfig(1, itemId, ref titleKey, ref textName, ref msgKey);
				
				// Only one of the two icon fields is set, depending on whether the item is an OTA
				// item.
				if (ResourcePathConfig.IsOTAItem(itemId))
				{
					data.OTATextureName = msgKey;
				}
				else
				{				
					data.SpriteName = msgKey;			
				}
				
				data.Title = titleKey;
				data.Description = textName;				
				data.Count = vo.rewards.extraCityEvent.count;
				// _CountLength is 2 on this path, so the city item fills row 2.
				resultItemList[_CountLength].gameObject.SetActive(true);			//开启条目
				resultItemList[_CountLength].SetContent(data);
			}
			else
			{
				// A city boss without an extraCityEvent reward hides row 2, which an earlier
				// result may have left visible.
				resultItemList[2].gameObject.SetActive(false);
			}
		}
		
		if(vo.showClick)
		{			
			PVEResultItem.PVEResultItemDataStruct data = new PVEResultItem.PVEResultItemDataStruct();				
			string titleKey = string.Empty;
			string msgKey = string.Empty;
			string textName = string.Empty;
			int itemId = vo.submitPointsRet.scoreItemId;
			ResourcePathConfig.ItemPathConfig(1, itemId, ref titleKey, ref textName, ref msgKey);
			
			if (ResourcePathConfig.IsOTAItem(itemId))
			{
				data.OTATextureName = msgKey;
			}
			else
			{				
				data.SpriteName = msgKey;			
			}			
			
			data.Title = string.Empty;
			// The scoring row has no title; its description formats DotsController.points and
			// skillTotalCount.
			data.Description = DataStr.getString("newcombat.result.desc", DotsController.points, vo.submitPointsRet.skillTotalCount);
			data.Count = vo.submitPointsRet.scoreItemCount;
			
			resultItemList[3].gameObject.SetActive(true);			//开启条目
			resultItemList[3].SetContent(data);
		}
		else if (resultItemList.Count > 3)
		{
			// Hides the scoring row that an earlier result may have shown.
			resultItemList[3].gameObject.SetActive(false);
		}
				
		//填充奖励物品
		if(rewardItemList == null)
		{
			rewardItemList = new List<LevelUpRewardItem>();
			for(int i=0; i<3; i++)
			{
				LevelUpRewardItem item = GameObject.Instantiate(rewardItemPrefab) as LevelUpRewardItem;
				item.transform.parent = rewardItemRoot.transform;
				// Icons sit RewardItemSpace apart at half scale, at x = 0, 100 and 200.
				item.transform.localPosition = new Vector3(i*RewardItemSpace, 0, -1);
				item.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
				rewardItemList.Add(item);
			}
		}
		
		List<LevelUpRewardItem.LevelUpRewardItemDataStruct> rewardList = retrieveRewardItem(vo);
		
		// Slots beyond the returned list are hidden; an empty list instead shows
		// NoRewardDescLabel.
		for(int i=0; i<3; i++)
		{
			if(i < rewardList.Count)
			{
				rewardItemList[i].gameObject.SetActive(true);		//开启条目				
				rewardItemList[i].SetContent(rewardList[i]);
			}
			else
			{
				rewardItemList[i].gameObject.SetActive(false);
			}
		}
		
		//没有奖励的提示文本
		NoRewardDescLabel.gameObject.SetActive(rewardList.Count == 0);
				
		// The bottom bar is hidden while DServerConnection.enableFTEServer is set.
		bottomBar.SetActive(!DServerConnection.enableFTEServer);
		
		
		// Positions are applied again on every call because rowSpace can change between results;
		// reward icons only use indices 0–2.
		for(int i=0; i<4; i++)
		{
			resultItemList[i].gameObject.transform.localPosition = new Vector3(0, -i*rowSpace, -1);
			if(i < 3)
			{
				rewardItemList[i].gameObject.transform.localPosition = new Vector3(i*RewardItemSpace, 0, -1);
			}		
		}		
    }
    
    public void OnHomeClick()
    {
        //把直接传MediatorName该为传通知过去，通知那边自己处理
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }
	
	void Update()
	{
	}
	
	
	//填充资源数量 经验 金币 FP 
	private int[] retrieveCounts(PVEInfoVO vo)
	{
		// All three counts stay 0 when rewards is null. Experience is the gain expTo - expFrom, so
		// 1200 to 1450 gives 250.
		int[] counts = new int[3];
		if(vo.rewards != null)
		{
			counts[0] = vo.rewards.expTo-vo.rewards.expFrom;
			counts[1] = vo.rewards.gold;
			counts[2] = vo.rewards.fp;
		}
		return counts;
	}
	
	//填充物品
	private List<LevelUpRewardItem.LevelUpRewardItemDataStruct> retrieveRewardItem(PVEInfoVO vo)
	{
		
		List<LevelUpRewardItem.LevelUpRewardItemDataStruct> rewardList = new List<LevelUpRewardItem.LevelUpRewardItemDataStruct>();
		
		if(vo.rewards != null
			&& vo.rewards.drop != null
			&& vo.rewards.drop.itemList != null
		)
		{
			// Stops after three entries to match the three icon slots; which entries come first
			// follows the enumeration order of itemList.
			foreach (KeyValuePair<string, int> kv in vo.rewards.drop.itemList)
			{
				LevelUpRewardItem.LevelUpRewardItemDataStruct rewardItemData = new LevelUpRewardItem.LevelUpRewardItemDataStruct();
				rewardItemData.texname = "Item/"+ kv.Key;
				rewardItemData.count = kv.Value.ToString();
				int itemId = 0;
				// A key that isn't an integer leaves itemId at 0, while texname still uses the raw
				// key; key "42" gives "Item/42" and itemId 42.
				bool b = int.TryParse(kv.Key, out itemId);
				rewardItemData.itemId = itemId;
				rewardList.Add(rewardItemData);
				if(rewardList.Count >= 3)
				{
					break;
				}
			}
		}
		
		HDebug.Log("rewardList.len="+rewardList.Count+"\n");
		
		return rewardList;
	}
	
	void OnEnable()
    {
        // The flag keeps registration and unregistration paired across repeated enable and disable
        // calls.
        if (!bBackForAndroid)
        {
            EscapeResponseManager.RegisterResponse(gameObject, "Close", 1, 0);
            bBackForAndroid = true;
        }
    }

    void OnDisable()
    {
        if (bBackForAndroid)
        {
            EscapeResponseManager.UnRegisterResponse(gameObject);
            bBackForAndroid = false;
        }
    }

    public void Close()
    {
        //把直接传MediatorName该为传通知过去，通知那边自己处理
        ApplicationFacade.Instance.SendNotification("menu_option_pve_result_ok");
    }
	/// <summary>
	/// Forwards to each existing row and does nothing before the first SetContent; the mediator
	/// calls it when the module is switched in.
	/// </summary>
	public void OnBecomeForeground()
	{
		if (resultItemList!=null)
			for(int i=0; i<resultItemList.Count; i++)
			{
				if (resultItemList[i] != null)
				{
					resultItemList[i].OnBecomeForeground();
				}
			}
	}
}
