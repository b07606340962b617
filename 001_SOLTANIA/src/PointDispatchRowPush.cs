/*
 * One AP or BP row. It shows the starting and adjusted values, a title, description and icon
 * chosen by Type, and plus/minus controls whose click delegates are attached in Start.
 * InitialPoints must be set before PointsChanged, because the adjusted label is computed from the
 * stored starting value.
 */
using System;
using UnityEngine;

public class PointDispatchRowPush : MonoBehaviour
{
    public UILabel InitalPointsLabel;
    public UILabel AdjustedPointsLabel;
    public UILabel PointsDescription;
    public UILabel PointsTitle;
    public UISprite Icon;
    public GameObject Plus;
    public GameObject Minus;

	public UIImageButton btn_plus;
	public UIImageButton btn_minus;

    public UIEventListener.VoidDelegate PlusClicked;
    public UIEventListener.VoidDelegate MinusClicked;
    public enum RowType
    {
        APRowType,
        BPRowType
    }
	
    /// <summary>
    /// Write-only; it swaps the icon sprite and the localized texts for the chosen row kind.
    /// </summary>
    public RowType Type
    {
        set
        {
            if(value == RowType.APRowType)
            {
                Icon.spriteName = "chrome_ap_icon";
                PointsDescription.text = DataStr.getString("levelup.assigned.apdescription");
                PointsTitle.text = DataStr.getString("levelup.assigned.aptitle");
            }
            else
            {
                Icon.spriteName = "chrome_bp_icon";
                PointsDescription.text = DataStr.getString("levelup.assigned.bpdescription");
                PointsTitle.text = DataStr.getString("levelup.assigned.bptitle");
            }
        }
    }

    public int InitialPoints
    {
        set
        { 
            initalPoints = value;
            InitalPointsLabel.text = initalPoints + "";
        }
    }

    /// <summary>
    /// Shows the starting value plus the delta; for example a start of 10 and a delta of 3 shows
    /// "13". A delta of 0 shows the starting value.
    /// </summary>
    public int PointsChanged
    {
        set
        {
            if(value != 0)
                AdjustedPointsLabel.text = (initalPoints + value) + "";
            else
                AdjustedPointsLabel.text = initalPoints + "";
        }
    }

    /// <summary>
    /// The listeners are bound only here, so PlusClicked and MinusClicked must be assigned before
    /// the row's first frame. A null delegate leaves its object without a click listener.
    /// </summary>
    void Start()
    {
        if(PlusClicked != null)
        {
            UIEventListener.Get(Plus).onClick = PlusClicked;
        }
        if(MinusClicked != null)
        {
            UIEventListener.Get(Minus).onClick = MinusClicked;
        }
    }
    void Update()
    {
	
    }

    void Awake()
    {
        // The adjusted label starts blank until PointsChanged is first set.
        AdjustedPointsLabel.text = string.Empty;
    }
	
	/// <summary>
	/// Either button reference may be unassigned; a null button is skipped.
	/// </summary>
	public void SetEnable(bool psEnable, bool msEnable)
	{
		if (btn_minus != null)
		{
			btn_minus.isEnabled = msEnable;
		}
		
		if (btn_plus != null)
		{
			btn_plus.isEnabled = psEnable;
		}
	}

    private int initalPoints;
}
