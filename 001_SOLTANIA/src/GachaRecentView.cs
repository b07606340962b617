/*
 * Shows a scrollable list of recent gacha events in a table inside a draggable panel, with a
 * placeholder label when there are none. SetContent replaces the list: ClearEventsList destroys
 * the previous items, then one item per non-null event is built from the prefab and the table is
 * laid out again. Enabling the view raises the screen mask and disabling it lowers it, so the
 * close button, which only deactivates the object, also clears the mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaRecentView : MonoBehaviour
{
	void Start ()
	{
		UIEventListener.Get (closeBtn).onClick = OnCloseClicked;
	}

	void Update ()
	{
	}

	void OnEnable ()
	{
		MainContainer.ShowScreenMask (true, false, false);
	}

	void OnDisable ()
	{
		MainContainer.ShowScreenMask (false, false, false);
	}

	public void OnCloseClicked (GameObject go)
	{
		gameObject.SetActive (false);
	}

	public GameObject closeBtn;
	public UIDraggablePanel dragPanel;
	public GachaEventItem eventItemPrefab;
	
	private GachaEventsVO gachaEventsVo;
	
	public List<GachaEventItem> eventList = new List<GachaEventItem> ();
	
	public UITable table;
	
	public UILabel noRecent;
	
	public void SetContent (GachaEventsVO vo)
	{
		if (vo == null)
			return;
		gachaEventsVo = vo;
		// Old items are destroyed immediately so the Reposition at the end of this method lays out
		// only the new ones.
		ClearEventsList ();
		if (vo.events.Length > 0)
			noRecent.gameObject.SetActive (false);
		else
			noRecent.gameObject.SetActive (true);
		foreach (GachaEventVO eventVo in vo.events) {
			if (eventVo != null) {
				GachaEventItem item = Instantiate (eventItemPrefab) as GachaEventItem;
				
				item.gameObject.transform.parent = table.gameObject.transform;
				item.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
				item.gameObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				item.SetContent (eventVo);
				
				eventList.Add (item);
			}
		}
		
		table.Reposition ();
		dragPanel.ResetPosition ();
	}
	
	public void ClearEventsList ()
	{
		table.Reposition ();
		dragPanel.ResetPosition ();
		foreach (GachaEventItem card in eventList) {
			if (card.gameObject != null)
				Object.DestroyImmediate (card.gameObject);
		}
		eventList.Clear ();
		dragPanel.ResetPosition ();
	}

	IEnumerator ResetPosition ()
	{
		yield return 2;
		table.Reposition ();
		dragPanel.ResetPosition ();
	}
}
