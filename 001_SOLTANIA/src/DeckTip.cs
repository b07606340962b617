/*
 * Shows a tip by setting the label text and playing the animation; disabling the object collapses
 * it to zero height.
 */
using UnityEngine;
using PrideRo;

public class DeckTip : MonoBehaviour 
{
	public UILabel lb_context;
	public Animation ani;
	
	
	void Awake () 
    {
	
	}

	void Update () 
    {
	
	}

    void OnDisable()
    {
		Reset();
	}
	
	public void ShowTip(string ctx)
    {
		Utils.SetLabel(lb_context,ctx);
		ani.Play();
	}
    
    public void Reset()
    {
		transform.localScale = new Vector3(1,0,1);
	}
}
