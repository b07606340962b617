/*
 * Models card collections. CollectionListVO holds CollectionVO entries, and each entry has reward
 * targets and a reward card id. FixData runs from the list down to every target. It then resolves
 * each reward card into a DeckItemVO through GDSProxy. GenerateTestData fills in sample values in
 * place of server data.
 */
using System.Collections.Generic;

public class CollectionClaimVO
{
	public int collectionId;
	public DeckItemVO reward;
	public List<int> card = new List<int>();
}

public class CollectionVO : object
{
	public enum CollectionType
	{
		UnLimited					= 1,
		Temp						= 2,
	}

	public int				id;
	public CollectionType	type;
	public RewardBaseVO[]	targetList;
	public DeckItemVO		reward;
	public int				rewardCard;
	public int				lefttime;
	public string			name;
	public bool				finished;
	public string			description;
	
	public void GenerateTestData(int id)
	{
		targetList				= new RewardBaseVO[6];
		this.id = id;
		for (int i = 0; i < 6; i++)
		{
			targetList[i]			= new RewardBaseVO();
			// For i 0–2 this gives type 2, and for i 3–5 it gives type 1; count runs 1,1,2,2,3,3.
			targetList[i].type		= 2 - i / 3;
			targetList[i].subtype	= i + id + 1;
			targetList[i].count		= i / 2 + 1;
			targetList[i].fixData();
		}
	}

	public void FixData()
	{
		foreach(RewardBaseVO tmp in targetList)
		{
			tmp.fixData();
			if (tmp.type == 2)
			{
				// This runs after fixData, so the zero count for type-2 targets always wins.
				tmp.count = 0;
			}
		}
		reward = GDSProxy.Instance.gds_GetDeckItemVO(rewardCard);
	}
}

public class CollectionListVO : BaseVO
{
	public CollectionVO[]	collectionlist;
	public GetCardsVO		cardsinfo;

	public void GenerateTestData()
	{
		collectionlist			= new CollectionVO[2];
		collectionlist[0]		= new CollectionVO();
		collectionlist[1]		= new CollectionVO();
		int a = 1;
		foreach(CollectionVO tmp in collectionlist)
		{
			tmp.GenerateTestData(a);
			// Ids step by 6, so ids 1 and 7 give subtypes 2–7 and 8–13.
			a += 6;
		}
	}

	public void FixData()
	{
		foreach(CollectionVO tmp in collectionlist)
		{
			tmp.FixData();
		}
	}
}
