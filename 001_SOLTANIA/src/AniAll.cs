/*
 * Holds handler methods on a game object; OnAniEnd_Soldier finds the nearest Soldier on this
 * object or its parents and, if one exists, calls its OnMoveEnd.
 */
using UnityEngine;

public class AniAll : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{

	}
	
	void Start () 
	{
	
	}

	public void OnAniEnd_VS()
	{

	}
	public void OnAniEnd_Soldier()
	{
		Soldier pt = NGUITools.FindInParents<Soldier>(this.gameObject);
		if(pt != null)
		{
            pt.OnMoveEnd();
		}
	}

    public void OnAniEnd_ArmyDefend()
    {
        Army army = NGUITools.FindInParents<Army>(this.gameObject);
        if (army != null)
        {
        }
    }
}
