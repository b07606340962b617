/*
 * Shows an arena might pool as a "current/max" label and a bar whose x-scale reaches 255 when the
 * pool is full, and opens or closes itself together with the screen mask.
 */
using UnityEngine;

public class ArenaMightPool : MonoBehaviour {

	public UILabel labelMight;
	public GameObject innerBar;
		
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void setContent(MightPool pool){
		if(pool == null){	
			return;
		}

		string mightConString =  string.Format("{0}/{1}", pool.mightPoolCurrent, pool.mightPoolMax);
		
		labelMight.text = mightConString;

		// Multiplying by 1.0f first makes the division floating-point, so 50 of 200 gives 0.25 *
		// 255 = 63.75.
		float movew = pool.mightPoolCurrent * 1.0f/pool.mightPoolMax * 255;
		 
		innerBar.transform.localScale = new Vector3(movew,innerBar.transform.localScale.y,1);
		
	}
	
	public void show(){
		gameObject.SetActive(true);
		MainContainer.ShowScreenMask(true,false,false);
	}
	
	public void onCloseClick(){

		gameObject.SetActive(false);
		MainContainer.ShowScreenMask(false,false,false);
	}

}
