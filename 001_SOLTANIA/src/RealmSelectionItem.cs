/*
 * One row of the realm list. SetContent fills the labels from a RealmInfo and stores the owning
 * RealmSelectionManager, and UpdateStatus colors the status sprite and keeps MyInfo's status in
 * step. A click picks a confirmation type from the current-realm flag, the status and whether a
 * character exists, then hands it to the manager. SetContent must run before any click or
 * UpdateStatus, since both read MyInfo and the click also uses Owner.
 */
using UnityEngine;

public class RealmSelectionItem : MonoBehaviour
{
    public UISprite StatusIndicator;
    public UILabel Realm;
    public UILabel Language;
    public UILabel PlayerName;
    public UILabel LastLoginTime;
	public GameObject HighLightBG;
    public Color redColor = new Color(0.93f, 0.59f, 0);
    public Color greenColor = new Color(0, 0.93f, 0.46f);
    public Color grayColor = new Color(0.917f, 0.937f, 0.917f);
	public bool IsCurrentRealm;

    public RealmInfo MyInfo;
    RealmSelectionManager Owner;

    void Awake()
    {
        // Registered in Awake so that clicks on the row are routed to OnItemClick.
        UIEventListener.Get(this.gameObject).onClick = OnItemClick;
    }

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void SetContent(RealmInfo realmInfo, RealmSelectionManager owner)
    {
        MyInfo = realmInfo;
        Realm.text = RealmInfo.GetWorldName(realmInfo.WorldID);
        Language.text = RealmInfo.GetLanguageName(realmInfo.Language);
        // A realm with no character shows '-' in both the name and last-login columns.
        if (IsInvalidPlayerName(realmInfo.PlayerName))
        {
            PlayerName.text = "-";
            LastLoginTime.text = "-";
        }
        else
        {
            PlayerName.text = realmInfo.PlayerName;
            LastLoginTime.text = RealmInfo.GetDurationSinceLastLogin(realmInfo.SecondsSinceLastLogin);
        }
        UpdateStatus(realmInfo.WorldStatus);
        Owner = owner;
    }

    public void UpdateStatus(RealmInfo.EWorldStatus status)
    {
        // MyInfo is updated first so later clicks and RefreshRealmStatus comparisons see the new
        // status; statuses not listed below leave the sprite color unchanged.
        MyInfo.WorldStatus = status;
        switch (status)
        {
            case RealmInfo.EWorldStatus.EWS_Suspend:
                StatusIndicator.color = redColor;
                break;
            case RealmInfo.EWorldStatus.EWS_Smooth:
                StatusIndicator.color = greenColor;
                break;
            case RealmInfo.EWorldStatus.EWS_Disable:
            case RealmInfo.EWorldStatus.EWS_Maintenance:
                StatusIndicator.color = grayColor;
                break;
        }
    }

    public void SetAsCurrentRealm(bool bIsCurrentRealm)
    {
        IsCurrentRealm = bIsCurrentRealm;
        HighLightBG.SetActive(bIsCurrentRealm);
    }

    /// <summary>
    /// An empty string and '-' both mean the player has no character on that realm.
    /// </summary>
    static bool IsInvalidPlayerName(string name)
    {
        return name == string.Empty || name == "-";
    }

    private void OnItemClick(GameObject obj)
    {
		// The current realm takes precedence over any status.
		if(IsCurrentRealm)
		{
            Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_PresentIn, MyInfo.WorldID);
		}
		else 
		{
            // Example: a Smooth realm with no character gives CreateAccount and with one gives
            // Switch; a Suspend realm gives Full or Switch the same way; Disable and Maintenance
            // always give Maintenance.
            switch (MyInfo.WorldStatus)
            {
                case RealmInfo.EWorldStatus.EWS_Suspend:
                    if (IsInvalidPlayerName(MyInfo.PlayerName))
					{
					    Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Full, MyInfo.WorldID);
					}
					else
					{
                        Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Switch, MyInfo.WorldID);
                    }
                    break;
                case RealmInfo.EWorldStatus.EWS_Smooth:
			        if(IsInvalidPlayerName(MyInfo.PlayerName))
			        {
                        Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_CreateAccount, MyInfo.WorldID);
			        }
			        else
			        {
                        Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Switch, MyInfo.WorldID);
                    }
                    break;
                case RealmInfo.EWorldStatus.EWS_Disable:
                case RealmInfo.EWorldStatus.EWS_Maintenance:
                    Owner.ShowRealmSelectionConfirmation(RealmSelectionManager.ERealmSelectionConfirmationType.ERSCT_Maintenance, MyInfo.WorldID);
                    break;
            }
		}
    }
}
