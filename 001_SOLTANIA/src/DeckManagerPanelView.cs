/*
 * Shows the current deck: slot columns, a combo table of team buffs, the squad list and top info,
 * plus selector and promote popups made from prefabs. SetContent copies DeckProxy.cardSlots into
 * the columns, rebuilds the buffs from the proxy's seven calculations, and refreshes skin and top
 * info. Reordering columns writes slot data back into DeckProxy.cardSlots. OnEdit stores the index
 * and current buffs, moves the sidebar down, and after a delay sends the notification that opens
 * either the old or the new editor. OnEditBack animates buffs that changed on return. OnSave turns
 * the slots into a comma list of gids for DeckProxy.SaveDeck.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckManagerPanelView : MonoBehaviour
{
	public ComboTableView comboTable;
	public DeckTableView deckTable;

	public SquadList squadList;
	public DeckTopInfo topInfoPrefab;
	public DeckTopInfo topInfo;

	public SkillDialog teamBuffDlgPrefab;
	public SkillDialog teamBuffDlg;
    
    public DeckSelector deckSelectorPrefab;
    DeckSelector deckSelector;

	public DeckOptionPromote addPromotePrefab;
    DeckOptionPromote addPromote;

	/// <summary>
	/// Read later by the delayed callback in ShowDeckEditor.
	/// </summary>
	int editingIndex;
	List<SkillVO> mSkills;
	/// <summary>
	/// Buff list at the moment editing began; it stays the old list because UpdateTeamBuff builds a
	/// new list rather than changing this one.
	/// </summary>
	List<SkillVO> mLastSkills;

	List<ComboItemVO> combos;

	void Awake()
	{
		topInfo = Instantiate(topInfoPrefab) as DeckTopInfo;
		topInfo.transform.parent = transform;
		topInfo.transform.localPosition = new Vector3(0, 0, 0);

		teamBuffDlg = Instantiate(teamBuffDlgPrefab) as SkillDialog;
		teamBuffDlg.transform.parent = transform;

        deckSelector = Instantiate(deckSelectorPrefab) as DeckSelector;
        deckSelector.transform.parent = transform;
        // z of -500 and -600 place the popups in front of the deck, with the promote popup
        // frontmost.
        deckSelector.transform.localPosition = new Vector3(0, 0, -500f);
        deckSelector.gameObject.SetActive(false);

		addPromote = Instantiate(addPromotePrefab) as DeckOptionPromote;
		addPromote.transform.parent = transform;
		addPromote.transform.localPosition = new Vector3(0, 0, -600f);
		addPromote.gameObject.SetActive(false);
	}

	void Start()
	{
		deckTable.doubleClickHandler += ColumnDoubleClickHandler;
		deckTable.clickHandler += ColumnClickHandler;
        deckTable.switchHandler += ColumnSwitchHandler;

		squadList.editHandler += EditHandler;
		comboTable.singleClickHandler += TeamBuffClickHandler;;
	}

    void OnEnable()
    {
        teamBuffDlg.gameObject.SetActive(false);
    }

	void TeamBuffClickHandler(object sender, SimpleEventArgs args)
	{
		ComboItemView item = args.data as ComboItemView;
		if(item != null && item.data != null)
		{
			teamBuffDlg.gameObject.SetActive(true);
			teamBuffDlg.SetContent(item.data);
		}
	}

	void EditHandler(object sender, SimpleEventArgs args)
	{
        
		int editIndex = (int)args.data; 
		OnEdit(editIndex);
	}

	void ColumnClickHandler(object sender, SimpleEventArgs args)
	{
		DeckColumnItemView item = args.data as DeckColumnItemView;
        

        
		if(item != null && item.data != null)
		{
			ApplicationFacade.Instance.SendNotification(NotificationName.SHOW_CARDBROWSER, item.data);
		}
        
	}

	void ColumnDoubleClickHandler(object sender, SimpleEventArgs args)
	{
		DeckColumnItemView item = args.data as DeckColumnItemView;

		if(item != null && item.data != null)
		{
			ApplicationFacade.Instance.SendNotification(NotificationName.SHOW_CARDBROWSER, item.data);
		}
	}

	void ColumnSwitchHandler(object sender, System.EventArgs args)
	{
        // Modify the Proxy cards and skin cache
		DeckTableView cv = sender as DeckTableView;
		// Slots are copied back in their new order up to the proxy list's length, and the leader
		// mark moves to whichever item is now first.
		List<DeckColumnItemView> items = cv.GetSlots();
		for(int i = 0, imax = items.Count; i < imax; i++)
		{
            if (i < DeckProxy.cardSlots.Count)
            {
                DeckProxy.cardSlots[i] = items[i].data;
            }
			items[i].ShowLeader(i == 0);
		}

        UpdateSquadSkin();
	}

    public void SetContent()
	{
        UpdateSquadCards();
		UpdateTeamBuff();
        UpdateSquadSkin();
		UpdateTop();
	}

	public void ShowSelector()
	{
        deckSelector.gameObject.SetActive(true);
		deckSelector.SetContent();
	}

	public void showAddPromote() {
		addPromote.gameObject.SetActive(true);
		addPromote.SetContent();
	}

    void UpdateSquadCards()
    {
        List<DeckColumnItemView> items = deckTable.GetSlots();
        List<DeckItemVO> proxyCards = DeckProxy.cardSlots;

        for (int i = 0, imax = items.Count; i < imax; i++)
        {
            // Columns past the end of the proxy list get null, shown as empty.
            DeckItemVO item = i < proxyCards.Count ? proxyCards[i] : null;
            
			// Slots below (maxSquadIndex+1)*4 are unlocked; e.g. maxSquadIndex 1 unlocks slots 0
			// to 7 and locks 8 onward.
			bool isUnlock = (i < (DeckProxy.maxSquadIndex + 1) * 4);
            items[i].SetContent(item, isUnlock);

			items[i].ShowLeader( i == 0);
        }

		deckTable.SetUnlock(DeckProxy.maxSquadIndex);
    }

    void UpdateTeamBuff()
    {
        DeckProxy proxy = GetProxy();

        mSkills = new List<SkillVO>();
        mSkills.Add(proxy.CaculateSkillByStar());
        mSkills.Add(proxy.CaculateSkillByLevel());
        mSkills.Add(proxy.CaculateSkillByHp());
        mSkills.Add(proxy.CaculateSkillByATK());
        mSkills.Add(proxy.CaculateSkillByTeamFull());
        mSkills.Add(proxy.CaculateSkillByClan());
		mSkills.Add(proxy.CaculateSkillByEvolveLevel());

		combos = new List<ComboItemVO>();
		for(int i = 0, imax = mSkills.Count; i < imax; i++)
        {
			ComboItemVO vo = new ComboItemVO();
            // A missing buff gets a placeholder id of 10000 plus its position; e.g. no clan buff
            // at index 5 gives 10005, so every entry has an id for OnEditBack to compare.
            if (mSkills[i] == null)
            {
                mSkills[i] = new SkillVO();
                mSkills[i].skillId = 10000 + i;
            }
            vo.skill = mSkills[i].skillId;

            combos.Add(vo);
        }
        
        ResetTeamBuff();
    }

    void UpdateSquadSkin()
    {
        squadList.SetConent();
    }

    void UpdateTop()
    {
        topInfo.SetContent();
    }

    public void ResetTeamBuff()
    {
        // combos stays null until the first UpdateTeamBuff, so a switch-in before any content
        // changes nothing.
        if (combos != null)
        {
            comboTable.SetContent(combos, true);   
        }
    }

	public void OnEdit(int index)
	{
		editingIndex = index;
		mLastSkills = mSkills;
		MainContainer.MoveDownSidebar(ShowDeckEditor);
	}

    public void ShowDeckEditor(GameObject obj)
    {
        // After the FPSDisplay timeout, the useOldDeckEdit flag picks which editor notification to
        // send, each carrying editingIndex.
        FPSDisplay.SetTimeout(1, () =>
        {
            if (NewDeckEditPanelMediator.useOldDeckEdit)
            {
                ApplicationFacade.Instance.SendNotification("showDeckEditor", editingIndex);
            }
            else
            {
                ApplicationFacade.Instance.SendNotification("module_new_deck_editor", editingIndex);
            }
        });
    }

	public void OnEditBack()
	{
		// Compares only when both lists have the same length, and plays animation 3 on each combo
		// item whose skill id changed.
		if(mLastSkills != null && mLastSkills.Count == mSkills.Count)
		{
			for(int i = 0, imax = mSkills.Count; i < imax; i++)
			{
				if(mLastSkills[i].skillId != mSkills[i].skillId)
				{
					ComboItemView item = comboTable.GetItem(i);
					if(item != null)
					{
						item.PlayAni(3);
					}
				}
			}
		}
	}

	public void OnSave(string showModule = "")
	{
		string newDeck = string.Empty;
        List<DeckItemVO> list = DeckProxy.cardSlots;
        for (int cnt = 0, cntMax = list.Count; cnt < cntMax; ++cnt)
        {
            // An empty slot is written as -1; e.g. gids 12, empty, 7 give "12,-1,7" with no
            // trailing comma.
            int gid = (list[cnt] == null) ? -1 : list[cnt].gid;
            newDeck += gid.ToString();
            if (cnt != cntMax - 1)
            {
                newDeck += ",";
            }
        }
        
        HDebug.Log("deck array : " + newDeck);

        DeckProxy dp = ApplicationFacade.Instance.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
		dp.SaveDeck(newDeck, showModule);
	}

	DeckProxy GetProxy()
	{
		return ApplicationFacade.Instance.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
	}
}
