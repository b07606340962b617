/*
 * Holds the point-allocation screen shared by both mediators: a pool of unspent points and two
 * rows tracking how many points have moved into AP and BP. SetContent resets the pending deltas
 * and creates or reuses the rows. Add and Sub handlers move one point at a time between the pool
 * and a row, and the mediators read DeltaAP and DeltaBP to commit. The Save and Close buttons only
 * forward to delegates that the owning mediator assigns.
 */
using System;
using UnityEngine;
using Ext = UIEventListener;

public class PointDispatchView : MonoBehaviour
{
    public GameObject frontLayer;
    public GameObject PointDispatchRows;
    public float RowSpace;
    public UILabel points;
    public GameObject SaveButton;
    public GameObject CloseButton;
    public PointDispatchRowPush rowPrefab;

    public Ext.VoidDelegate Close;
    public Ext.VoidDelegate Save;

    void Awake()
    {
        if (null != SaveButton)
        {
            UIEventListener.Get(SaveButton).onClick = new UIEventListener.VoidDelegate(SaveClicked);
        }
        if (null != CloseButton)
        {
            UIEventListener.Get(CloseButton).onClick = new UIEventListener.VoidDelegate(CloseClicked);
        }
    }

    void OnEnable()
    {

    }

    void Update()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    public enum ViewType
    {
        PushType,
        PopUpType,
    }
    /// <summary>
    /// Only sets the row spacing. The BP row's offset takes effect on the next SetContent.
    /// </summary>
    public ViewType ShowStyle
    {
        set
        {
            if (value == ViewType.PopUpType)
                RowSpace = 133.0f;
            else
                RowSpace = 150.0f;
        }
    }

    /// <summary>
    /// Starts with the pool at info.points and both deltas at 0. Rows are instantiated on the first
    /// call and reused afterwards.
    /// </summary>
    public void SetContent(PlayerInfo info)
    {
        totalPoint = info.points;

        apPointAdded = 0;
        bpPointAdded = 0;

        initPointDispatchRow(PointDispatchRowPush.RowType.APRowType);
        initPointDispatchRow(PointDispatchRowPush.RowType.BPRowType);

        apRow.InitialPoints = info.maxAP;
        bpRow.InitialPoints = info.maxBP;
        UpdatePoints();
        UpdateButtons();
    }

    public void SetButtons()
    {
        // Plus buttons are enabled while the pool is above 0. A minus button is enabled only while
        // its row has points added in this session, so values the player already had cannot be
        // lowered here.
        apRow.SetEnable(totalPoint > 0, apPointAdded > 0);
        bpRow.SetEnable(totalPoint > 0, bpPointAdded > 0);
    }

    public int DeltaAP
    {
        get
        {
            return apPointAdded;
        }
    }

    public int DeltaBP
    {
        get
        {
            return bpPointAdded;
        }
    }

    public void UpdatePoints()
    {
        points.text = totalPoint + "";
        apRow.PointsChanged = apPointAdded;
        bpRow.PointsChanged = bpPointAdded;
    }
	
	public void UpdateButtons()
	{
		SetButtons();
	}

    /// <summary>
    /// Each add moves one point from the pool to the row; for example pool 5 and AP added 0 become
    /// pool 4 and AP added 1. Buttons are refreshed even when the pool was empty.
    /// </summary>
    public void Add_AP(GameObject obj)
    {
        if (totalPoint > 0)
        {
            apPointAdded++;
            totalPoint--;
            UpdatePoints();
        }

		UpdateButtons();
    }

    /// <summary>
    /// Only points added in this session can be returned; at 0 nothing changes.
    /// </summary>
    public void Sub_AP(GameObject obj)
    {
        if (apPointAdded > 0)
        {
            apPointAdded--;
            totalPoint++;
            UpdatePoints();
        }

		UpdateButtons();
    }
	
	
    public void Add_BP(GameObject obj)
    {
        if (totalPoint > 0)
        {
            bpPointAdded++;
            totalPoint--;
            UpdatePoints();
        }

		UpdateButtons();
    }

    public void Sub_BP(GameObject obj)
    {
        if (bpPointAdded > 0)
        {
            bpPointAdded--;
            totalPoint++;
            UpdatePoints();
        }

		UpdateButtons();
    }

    void SaveClicked(GameObject go)
    {
           if(Save != null)
            Save(go);
    }
    void CloseClicked(GameObject go)
    {
        if (Close != null)
            Close(go);
    }

    private int apPointAdded;
    private int bpPointAdded;
    private int totalPoint;

    /// <summary>
    /// A row is instantiated only when its slot is empty; otherwise the stored row is reused. AP
    /// sits at the container origin and BP sits RowSpace below it, for example at y -150 in the
    /// push layout. The plus/minus delegates must be set here before the row's Start runs, because
    /// that is when the row binds them.
    /// </summary>
    private void initPointDispatchRow(PointDispatchRowPush.RowType tp)
    {
        PointDispatchRowPush row;

        if (tp == PointDispatchRowPush.RowType.APRowType && apRow == null
            || tp == PointDispatchRowPush.RowType.BPRowType && bpRow == null)
        {
            row = Instantiate(rowPrefab) as PointDispatchRowPush;
        }
        else
        {
            if (tp == PointDispatchRowPush.RowType.APRowType)
            {
                row = apRow;
            }
            else
            {
                row = bpRow;
            }
        }

        row.gameObject.SetActive(true);

        // Setting parent keeps world scale, so local scale is reset to one afterwards.
        row.transform.parent = PointDispatchRows.transform;
        row.transform.localScale = Vector3.one;

        if (tp == PointDispatchRowPush.RowType.APRowType)
        {
            row.transform.localPosition = Vector3.zero;
        }
        else
        {
            row.transform.localPosition = new Vector3(0, -RowSpace, 0);
        }

        if (tp == PointDispatchRowPush.RowType.APRowType)
        {
            row.PlusClicked = Add_AP;
            row.MinusClicked = Sub_AP;
            apRow = row;
        }
        else
        {
            row.PlusClicked = Add_BP;
            row.MinusClicked = Sub_BP;
            bpRow = row;
        }

        row.Type = tp;
    }

    private PointDispatchRowPush apRow;
    private PointDispatchRowPush bpRow;

    private ViewType _viewType;
}
