/*
 * The arenas of a big arena as a list (the list form of the arena screen; ArenaLobby is the
 * other): its name and description, then one ArenaListItem per small arena. A row's rewards open
 * in the reward dialog, its enter and ladder buttons go to the action handler with the
 * SmallArenaVO (AC_ENTER, AC_GET_RANK). ShowLadder and ShowLadder_dummy show the ranking lists the
 * server sent in their dialogs.
 */
using UnityEngine;
using ValnoVia.Core;

public class BigArenaView : MonoBehaviour
{
	public const string AC_ENTER = "ac_enter";
	public const string AC_GET_RANK = "ac_get_rank";

	public IActionHandler actionHandler;

	public UILabel lb_name;
	public UILabel lb_desc;
	public DScrollList list;
	public ArenaListItem itemPrefab;
	public PVPRewardDialog rewardDlg;
	public PVPRankingDialog rankingDlg;
	public DummyRankingDialog dummyDlg;

	void Awake()
	{
		rewardDlg.gameObject.SetActive(false);
		rankingDlg.gameObject.SetActive(false);
		dummyDlg.gameObject.SetActive(false);
	}

	public void SetContent(BigArenaVO vo)
	{
		PrideRo.Utils.SetLabel(lb_name, vo.bigArenaName);
		PrideRo.Utils.SetLabel(lb_desc, vo.bigDesc);
		list.RemoveAll();
		foreach (SmallArenaVO arena in vo.children)
		{
			ArenaListItem item = Instantiate(itemPrefab) as ArenaListItem;
			item.gameObject.name = "arena_" + arena.childId;
			item.SetContent(arena);
			if (!item.gameObject.activeSelf)
			{
				Destroy(item.gameObject);
				continue;
			}
			item.rewardClickHandler += OnRewardClick;
			item.enterClickHandler += OnEnterClick;
			item.ladderClickHandler += OnLadderClick;
			list.AddItem(item.gameObject);
		}
	}

	public void ShowLadder(ArenaRankingListVO vo)
	{
		rankingDlg.setList(vo, string.Empty);
	}

	public void ShowLadder_dummy(ArenaRankingListVO vo)
	{
		dummyDlg.setList(vo);
	}

	void OnRewardClick(object sender, SimpleEventArgs args)
	{
		rewardDlg.ShowNewRewards(args.data as SmallArenaVO);
	}

	void OnEnterClick(object sender, SimpleEventArgs args)
	{
		SendAction(AC_ENTER, args.data);
	}

	void OnLadderClick(object sender, SimpleEventArgs args)
	{
		SendAction(AC_GET_RANK, args.data);
	}

	void SendAction(string action, object data)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction(action, data, this);
		}
	}
}
