/*
 * Lets the player split unspent level-up points between AP and BP. SetContent copies the point
 * pool from PlayerInfo and zeroes both adjustments. The six button handlers wired in Awake then
 * move single points, or the whole pool, between nPoints and the two adjustment counters. Each
 * change redraws the labels through UpdatePoints.
 */
using UnityEngine;

public class LevelUpView : MonoBehaviour
{
	public UILabel maxAP;
	public UILabel maxBP;
	public UILabel ajustAP;
	public UILabel ajustBP;
	public UILabel currLevel;
	public UILabel points;
	public GameObject subAP;
	public GameObject addAP;
	public GameObject allAP;
	public GameObject subBP;
	public GameObject addBP;
	public GameObject allBP;
	private PlayerInfo data;
	/// <summary>
	/// Points not yet assigned. The Add and Sub handlers keep nPoints + nAjustAP + nAjustBP equal
	/// to data.points; for example, 5 points and two Add_AP clicks give 3, 2 and 0.
	/// </summary>
	private int nPoints;
	public int nAjustAP;
	public int nAjustBP;

	void Awake()
	{
		UIEventListener.Get(subAP).onClick = Sub_AP;
		UIEventListener.Get(addAP).onClick = Add_AP;
		UIEventListener.Get(allAP).onClick = All_AP;
		UIEventListener.Get(subBP).onClick = Sub_BP;
		UIEventListener.Get(addBP).onClick = Add_BP;
		UIEventListener.Get(allBP).onClick = All_BP;
	}

	void OnEnable()
	{
	}
	
	void Update()
	{
	}

	void Start()
	{
	}

	public void SetContent(PlayerInfo info)
	{
		data = info;
		nPoints = info.points;
		nAjustAP = 0;
		nAjustBP = 0;
		currLevel.text = info.level.ToString();
		maxAP.text = info.maxAP.ToString();
		maxBP.text = info.maxBP.ToString();
		
		UpdatePoints();
		UpdateButtons();
	}

	public void UpdatePoints()
	{
		points.text = nPoints.ToString();
		ajustAP.text = nAjustAP.ToString();
		ajustBP.text = nAjustBP.ToString();
	}

	public void UpdateButtons()
	{
	}

	public void Add_AP(GameObject obj)
	{
		if(nPoints > 0)
		{
			nAjustAP ++;
			nPoints --;
			UpdatePoints();
			UpdateButtons();
		}		
	}

	public void Sub_AP(GameObject obj)
	{
		// Only points previously added to AP can be taken back, so the adjustment never drops
		// below zero.
		if(nAjustAP > 0)
		{
			nAjustAP --;
			nPoints ++;
			UpdatePoints();
			UpdateButtons();
		}				
	}

	public void All_AP(GameObject obj)
	{
		// Gives the whole original pool to AP and clears BP, whatever split existed before.
		// SetContent must have set data first.
		nPoints = 0;
		nAjustAP = data.points;
		nAjustBP=0;
		UpdatePoints();
		UpdateButtons();
	}
	public void Add_BP(GameObject obj)
	{
		if(nPoints > 0)
		{
			nAjustBP ++;
			nPoints --;
			UpdatePoints();
			UpdateButtons();
		}		
	}	

	public void Sub_BP(GameObject obj)
	{
		if(nAjustBP > 0)
		{
			nAjustBP --;
			nPoints ++;
			UpdatePoints();
			UpdateButtons();
		}				
	}

	public void All_BP(GameObject obj)
	{
		nPoints = 0;
		nAjustAP = 0;
		nAjustBP = data.points;
		UpdatePoints();
		UpdateButtons();
	}
}
