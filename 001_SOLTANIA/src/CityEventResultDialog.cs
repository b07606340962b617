/*
 * Shows the end-of-event result as a PVPRewardDialog, with a rank or might header and either
 * reward items or a ranking list. ShowResult stores the result, merges the player's own entry into
 * the rank list and hands the rewards and rank to the base class. SetRewards later reads the
 * stored result, so ShowResult must run before the ranking tab is filled.
 */
using UnityEngine;

[AddComponentMenu("CardGame/PVP/PVPRewardDialog")]
public class CityEventResultDialog : PVPRewardDialog
{
	public PVPRankingDialog cityEventRankingDialogPrefab;
	PVPRankingDialog cityEventRankingDialog;
	public GameObject headerNode;
	private CityEventResultVO resultVO = null;
	/// <summary>
	/// The header is created only once, so later calls keep the first title and description. A
	/// negative rank is shown as 0.
	/// </summary>
	protected override void SetHeader()
	{
		if (HasHeader)
		{
			string title = DataStr.getString("pvp.rewards.title.rank", Mathf.Max(0, mCurrentRank));
			if (mTag == "might")
			{
				title = DataStr.getString("pvp.rewards.title.might", mCollectedRewards, mNumberOfRewards);
			}

			string desc = DataStr.getString("pvp.rewards.desc." + mTag);

			if (mHeader == null)
			{
				mHeader = GameObject.Instantiate(tabPrefab) as RewardsTab;
				mHeader.transform.parent = headerNode.transform;
				mHeader.transform.localScale = Vector3.one;
				mHeader.transform.localPosition = new Vector3(0, -mOffsetY, 0);
				
				mHeader.SetContent(title, desc);
			}
		}
	}
	
	/// <summary>
	/// Destroys any previous ranking list and creates a fresh one under the drag panel, so each
	/// ranking tab starts from a new instance.
	/// </summary>
	void InitRankingList()
	{
		if (cityEventRankingDialog != null)
			GameObject.Destroy(cityEventRankingDialog.gameObject);
		
		cityEventRankingDialog = GameObject.Instantiate(cityEventRankingDialogPrefab) as PVPRankingDialog;
		cityEventRankingDialog.transform.parent = dragPanel.transform;
		cityEventRankingDialog.transform.localScale = Vector3.one;
		cityEventRankingDialog.transform.localPosition = new Vector3(0, 0, 0);
		cityEventRankingDialog.gameObject.SetActive(true);
	}
	
	protected override void SetRewards()
	{
		if (mTag == "might")
		{
			AddRewardItems(RewardsData);
		}
		else
		{
			AddRankingItems();
		}
	}
	
	public override void OnTabClick(int bId)
	{
		base.OnTabClick(bId);
		
		mDefaultTabIndex = bId;
	}
	
	private void AddRankingItems()
	{
		InitRankingList();
		
		cityEventRankingDialog.setList(resultVO.rankList, string.Empty);
	}
	
	public void ShowResult (CityEventResultVO vo)
	{
		this.resultVO = vo;
		
		vo.rankList.mergeSelfData();
		ShowRankRewards(vo.cityEventRewards, vo.extraCityDetails.rank, 0);
		mDefaultTabIndex = 0;
	}
}
