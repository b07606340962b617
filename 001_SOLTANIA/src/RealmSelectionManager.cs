/*
 * Realm-selection panel. SetContent instantiates one RealmSelectionItem per realm under the grid,
 * and the four header buttons re-sort the grid with static Transform comparers. Items call back
 * into ShowRealmSelectionConfirmation, which raises a showConfirmation notification whose Yes
 * action switches the online server. Enabling the panel resets the header highlights, applies the
 * login-time sort and shows a screen mask that disabling hides again, while Close deactivates the
 * panel and destroys its items.
 */
using UnityEngine;
using System.Collections.Generic;

public class RealmSelectionManager : MonoBehaviour
{
    // Item
    public RealmSelectionItem ItemPrefab;
    public UIDraggablePanel DragPannel;
    public UIGrid TableArea;

    // Title buttons
    public GameObject CloseButton;
    public GameObject SortRealmButton;
    public GameObject SortLanguageButton;
    public GameObject SortPlayerNameButton;
    public GameObject SortLoginTimeButton;

    // Data
    RealmsInfosVO RealmsInfos;
    /// <summary>
    /// Items spawned by SetContent; ClearContent destroys and empties them, and RefreshRealmStatus
    /// searches them by world id.
    /// </summary>
    List<RealmSelectionItem> RealmsList = new List<RealmSelectionItem>();

    // Color
    public Color redColor = new Color(0.93f, 0.59f, 0);
    /// <summary>
    /// These colors hold the same values as RealmSelectionItem's status colors, so the legend
    /// sprites set in Start read green for smooth, red for suspended and gray for disabled or
    /// maintenance.
    /// </summary>
    public Color greenColor = new Color(0, 0.93f, 0.46f);
    public Color grayColor = new Color(0.917f, 0.937f, 0.917f);

    // Confirmation type enum
    public enum ERealmSelectionConfirmationType
    {
        ERSCT_PresentIn,
        ERSCT_Maintenance,
        ERSCT_CreateAccount,
        ERSCT_Switch,
        ERSCT_Full,
    }

    // 设置status颜色
	public UISprite Check1;
    public UISprite Check2;
    public UISprite Check3;

	// Use this for initialization
	void Start() 
    {
        UIEventListener.Get(CloseButton).onClick = Close;
        UIEventListener.Get(SortRealmButton).onClick = SortRealm;
        UIEventListener.Get(SortLanguageButton).onClick = SortLanguage;
        UIEventListener.Get(SortPlayerNameButton).onClick = SortPlayerName;
        UIEventListener.Get(SortLoginTimeButton).onClick = SortLoginTime;

        // 初始化status颜色
		Check1.color = greenColor;
        Check2.color = redColor;
        Check3.color = grayColor;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// All four headers are dimmed first and SortLoginTime then lights its own, so every opening
    /// starts sorted by login time with exactly one header lit.
    /// </summary>
    void OnEnable()
    {
        SetSortButtonHighlight(SortRealmButton, false);
        SetSortButtonHighlight(SortPlayerNameButton, false);
        SetSortButtonHighlight(SortLanguageButton, false);
        SetSortButtonHighlight(SortLoginTimeButton, false);

        SortLoginTime(null);

        // The mask is shown while the panel is enabled and hidden in OnDisable, keeping the two
        // calls paired with the panel's active state.
        MainContainer.ShowScreenMask(true, false, false, null, gameObject, 0.6f);
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false);
    }

    void Close(GameObject obj)
    {
        // Deactivating runs OnDisable, which removes the screen mask; the items are then
        // destroyed.
        this.gameObject.SetActive(false);
        ClearContent();
    }

    void ClearContent()
    {
        // Clear Old Items
        foreach (RealmSelectionItem item in RealmsList)
        {
            // Unity's null check also catches items already destroyed; DestroyImmediate removes
            // them at once rather than at the end of the frame.
            if (item != null)
                DestroyImmediate(item.gameObject);
        }
        RealmsList.Clear();
    }

    public void SetContent(RealmsInfosVO infos)
    {
        // A null argument clears the panel instead of keeping stale rows.
        if (infos == null)
        {
            ClearContent();
            return;
        }

        RealmsInfos = infos;
		
        // Instantiate a list item for each realm
        if (RealmsList == null)
        {
            RealmsList = new List<RealmSelectionItem>();
        }
        if (ItemPrefab != null)
        {
            // Null entries are skipped; each new item is parented under the grid with zero local
            // position and unit scale, so the grid's layout decides where it sits.
            foreach (var realmInfo in infos.RealmsInfo)
            {
                if (realmInfo != null)
                {
                    RealmSelectionItem newItem = Instantiate(ItemPrefab) as RealmSelectionItem;
                    newItem.transform.parent = TableArea.transform;
                    newItem.transform.localPosition = new Vector3(0, 0, 0);
                    newItem.transform.localScale = new Vector3(1, 1, 1);
                    RealmsList.Add(newItem);
                    newItem.SetContent(realmInfo, this);
                    // WorldID is an int and ApplicationVO.world a string, so the id is turned into
                    // text first; e.g. WorldID 12 matches world "12" and that row is highlighted.
                    if (realmInfo.WorldID + "" == ApplicationVO.world)
                    {
                        newItem.SetAsCurrentRealm(true);
                    }
                }
            }
        }
        // repositionNow asks the grid to lay out the new children, and the drag panel is returned
        // to its start position.
        TableArea.repositionNow = true;
        DragPannel.ResetPosition();
    }

    /// <summary>
    /// Only the first item with a matching world id is considered and the loop stops there; it is
    /// re-colored only when its status actually changed, and an unknown id does nothing.
    /// </summary>
    public void RefreshRealmStatus(int worldID, RealmInfo.EWorldStatus status)
    {
        foreach (var realmItem in RealmsList)
        {
            if (realmItem.MyInfo.WorldID == worldID)
            {
                if (realmItem.MyInfo.WorldStatus != status)
                {
                    realmItem.UpdateStatus(status);
                }
                break;
            }
        }
    }

    public void ShowRealmSelectionConfirmation(ERealmSelectionConfirmationType type, int worldID)
    {
        // PresentIn, Full and Maintenance show an OK-only notice. Switch and CreateAccount ask
        // yes/no and on yes both call changeOnlineServer with the world id as text, so they differ
        // only in their message key.
        switch (type)
        {
            case ERealmSelectionConfirmationType.ERSCT_PresentIn:
                {
                    ConfirmationVO vo = new ConfirmationVO(DataStr.getString("serverlist.warning1"), string.Empty, (int)ConfirmationVO.ChoiceState.OK, null, true);
			        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
                break;
            case ERealmSelectionConfirmationType.ERSCT_Switch:
                {
                    ConfirmationVO vo = new ConfirmationVO(DataStr.getString("serverlist.warning4", RealmInfo.GetWorldName(worldID)), string.Empty, (int)ConfirmationVO.ChoiceState.YESNO, (bool yes) =>
                    {
                        if (yes)
                        {
                            ApplicationProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
                            proxy.changeOnlineServer(worldID + "");
                        }
                    }, true);
			        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
                break;
            case ERealmSelectionConfirmationType.ERSCT_CreateAccount:
                {
                    ConfirmationVO vo = new ConfirmationVO(DataStr.getString("serverlist.warning6", RealmInfo.GetWorldName(worldID)), string.Empty, (int)ConfirmationVO.ChoiceState.YESNO, (bool yes) =>
                    {
                        if (yes)
                        {
                            ApplicationProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
                            proxy.changeOnlineServer(worldID + "");
                        }
                    }, true);
			        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
                break;
            case ERealmSelectionConfirmationType.ERSCT_Full:
                {
                    ConfirmationVO vo = new ConfirmationVO(DataStr.getString("serverlist.warning5", RealmInfo.GetWorldName(worldID)), string.Empty, (int)ConfirmationVO.ChoiceState.OK, null, true);
			        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
                break;
            case ERealmSelectionConfirmationType.ERSCT_Maintenance:
                {
                    ConfirmationVO vo = new ConfirmationVO(DataStr.getString("serverlist.warning2", RealmInfo.GetWorldName(worldID)), string.Empty, (int)ConfirmationVO.ChoiceState.OK, null, true);
			        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
                break;
        }
    }

    #region SortFunc

    /// <summary>
    /// Ascending by world id; a Transform without a RealmSelectionItem compares equal to
    /// everything.
    /// </summary>
    public static int SortByRealmID(Transform a, Transform b)
    {
        RealmSelectionItem item1 = a.gameObject.GetComponent<RealmSelectionItem>();
        RealmSelectionItem item2 = b.gameObject.GetComponent<RealmSelectionItem>();

        if (item1 == null || item2 == null)
        {
            return 0;
        }

        return item1.MyInfo.WorldID - item2.MyInfo.WorldID;
    }

    public static int SortByRealmLanguage(Transform a, Transform b)
    {
        RealmSelectionItem item1 = a.gameObject.GetComponent<RealmSelectionItem>();
        RealmSelectionItem item2 = b.gameObject.GetComponent<RealmSelectionItem>();

        if (item1 == null || item2 == null)
        {
            return 0;
        }

        // Rows with the same language fall back to world id. Otherwise a row in the app language
        // from PlayerPrefsProxy sorts first, even when that language's name sorts after the
        // other's, and the remaining pairs use plain string order.
        int cmpLang = string.Compare(item1.MyInfo.Language, item2.MyInfo.Language);
        if (cmpLang == 0)
        {
            return item1.MyInfo.WorldID - item2.MyInfo.WorldID;
        }
        else
        {
            var localLang = PlayerPrefsProxy.GetAppLanguage();
            if (item1.MyInfo.Language == localLang)
            {
                return -1;
            }
            if (item2.MyInfo.Language == localLang)
            {
                return 1;
            }
            return cmpLang;
        }
    }

    public static int SortByPlayerName(Transform a, Transform b)
    {
        RealmSelectionItem item1 = a.gameObject.GetComponent<RealmSelectionItem>();
        RealmSelectionItem item2 = b.gameObject.GetComponent<RealmSelectionItem>();

        if (item1 == null || item2 == null)
        {
            return 0;
        }

        // Negated, so names sort in descending string order and empty names, which compare below
        // any other, end up last; ties fall back to ascending world id.
        int c = -string.Compare(item1.MyInfo.PlayerName, item2.MyInfo.PlayerName);
        if (c == 0)
        {
            return item1.MyInfo.WorldID - item2.MyInfo.WorldID;
        }
        return c;
    }

    public static int SortByLoginTime(Transform a, Transform b)
    {
        RealmSelectionItem item1 = a.gameObject.GetComponent<RealmSelectionItem>();
        RealmSelectionItem item2 = b.gameObject.GetComponent<RealmSelectionItem>();

        if (item1 == null || item2 == null)
        {
            return 0;
        }

        // Ascending seconds since last login, so the most recently played realm comes first; e.g.
        // 60 against 3600 gives -3540 and the 60-second row leads. Ties use world id.
        int c = item1.MyInfo.SecondsSinceLastLogin - item2.MyInfo.SecondsSinceLastLogin;
        if (c == 0)
        {
            return item1.MyInfo.WorldID - item2.MyInfo.WorldID;
        }
        return c;
    }

    #endregion

    #region UIFunc

    /// <summary>
    /// The highlighted header is drawn at full opacity and the others at 0.4 alpha; the button must
    /// carry a UISprite.
    /// </summary>
    void SetSortButtonHighlight(GameObject btn, bool bHighLight)
    {
        UISprite sprite = btn.GetComponent<UISprite>();
        if (bHighLight)
        {
            sprite.alpha = 1;
        }
        else
        {
            sprite.alpha = 0.4f;
        }
    }

    /// <summary>
    /// Each sort handler installs its comparer on the grid, requests a reposition, lights only its
    /// own header and resets the scroll bar.
    /// </summary>
    void SortRealm(GameObject obj)
    {
        TableArea.RepositionComparasion(SortByRealmID);
        TableArea.repositionNow = true;

        SetSortButtonHighlight(SortRealmButton, true);
        SetSortButtonHighlight(SortPlayerNameButton, false);
        SetSortButtonHighlight(SortLanguageButton, false);
        SetSortButtonHighlight(SortLoginTimeButton, false);

        ResetScrollBar();
    }

    void SortLanguage(GameObject obj)
    {
        TableArea.RepositionComparasion(SortByRealmLanguage);
        TableArea.repositionNow = true;

        SetSortButtonHighlight(SortRealmButton, false);
        SetSortButtonHighlight(SortPlayerNameButton, false);
        SetSortButtonHighlight(SortLanguageButton, true);
        SetSortButtonHighlight(SortLoginTimeButton, false);

        ResetScrollBar();
    }

    void SortPlayerName(GameObject obj)
    {
        TableArea.RepositionComparasion(SortByPlayerName);
        TableArea.repositionNow = true;

        SetSortButtonHighlight(SortRealmButton, false);
        SetSortButtonHighlight(SortPlayerNameButton, true);
        SetSortButtonHighlight(SortLanguageButton, false);
        SetSortButtonHighlight(SortLoginTimeButton, false);

        ResetScrollBar();
    }

    void SortLoginTime(GameObject obj)
    {
        TableArea.RepositionComparasion(SortByLoginTime);
        TableArea.repositionNow = true;

        SetSortButtonHighlight(SortRealmButton, false);
        SetSortButtonHighlight(SortPlayerNameButton, false);
        SetSortButtonHighlight(SortLanguageButton, false);
        SetSortButtonHighlight(SortLoginTimeButton, true);

        ResetScrollBar();
    }

    void ResetScrollBar()
    {
        UIDraggablePanel scrollBar = DragPannel;
        scrollBar.ResetScrollBar();
    }

    #endregion
}
