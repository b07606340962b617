/*
 * One entry in a sort menu. It shows a text label, or a row of star sprites for the star option
 * with a positive value, plus an ascending or descending arrow. On click it reports itself to the
 * nearest SortSelector above it, which uses index to find its config.
 */
using UnityEngine;

public class SortOption : MonoBehaviour
{
	public const string STAR = "star";
	public const int MAX_STARS = 7;
	public GameObject go_desc;
	public GameObject go_esc;
	public GameObject go_starlist;
	public int index;
	private UILabel lb_context;
	private SortSelector selector;

	void Awake ()
	{
		lb_context = GetComponentInChildren<UILabel> ();
	}

	void Start ()
	{


	}

	void OnClick ()
	{
		HDebug.Log ("SortOption OnClick\n");
		selector = NGUITools.FindInParents<SortSelector> (gameObject);
		if (selector != null) {
			selector.OnSelected (this);
		}
	}

	public void SetContent (int i, string ctx, bool isDesc = true, int value = 0)
	{
		index = i;
		// In star mode, value 3 keeps the first three star sprites found active and hides the
		// rest.
		if (value > 0 && ctx == STAR && go_starlist != null) {
			Debug.LogWarning ("star : " +value);
			go_starlist.gameObject.SetActive (true);
			lb_context.gameObject.SetActive(false);
			UISprite[] list =go_starlist.gameObject.GetComponentsInChildren<UISprite> ();

			for (int j = 0; j < list.Length ; j++) {
				GameObject star = list[j].gameObject;
				if(star != null){
					star.SetActive(j < value);
				}
			}
		} else {
			if (go_starlist != null)
				go_starlist.gameObject.SetActive (false);
			lb_context.gameObject.SetActive(true);
			lb_context.text = ctx;
		}
		// go_desc shows for descending and go_esc for ascending, and DisableOrder hides both.
		go_desc.SetActive (isDesc);
		go_esc.SetActive (!isDesc);
	}

	public void DisableOrder ()
	{
		go_desc.SetActive (false);
		go_esc.SetActive (false);

	}
}
