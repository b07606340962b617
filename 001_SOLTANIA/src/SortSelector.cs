/*
 * Slide-out sort menu. SetContent builds one SortOption per SortOptionCfg under the grid. Toggle
 * slides the panel in or out and registers or removes a back-button response. Choosing an option
 * slides the panel and raises optionSlectedHandler with that option's config, and flag holds the
 * direction of the next tween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SortSelector : MonoBehaviour
{
	public event EventHandler<SimpleEventArgs> optionSlectedHandler;
	public TweenPosition aniPos;
	public GameObject optionList;
	public SortOption optionPrefab;
	public List<SortOptionCfg> cfgList;
	public ScreenAdapter adapter;
	public UIGrid grid;
	/// <summary>
	/// True means the next PlayAni plays the tween forward, which Toggle treats as opening.
	/// </summary>
	bool flag = true;
	void Start ()
	{
	}

	void OnDisable ()
	{
		// Disabling resets the direction and plays the tween back, so the next Toggle opens again.
		flag = true;
		aniPos.Play (false);
		EscapeResponseManager.UnRegisterResponse (this.gameObject);
	}

	public void OnBackButton ()
	{
		Toggle ();
	}

	public void Reposition ()
	{
		HDebug.Log ("FUUFUFFFUFUFUUFUFUUFUFCK\n");
		adapter.enabled = true;
	}

	public void PlayAni ()
	{
		gameObject.GetComponent<ScreenAdapter> ().ReAdjust ();
		aniPos.Play (flag);
		flag = !flag;
	}

	public void Toggle ()
	{
		// Returns early while inactive, so the flag does not change while hidden.
		if (!this.gameObject.activeInHierarchy) {
			return;
		}
		Reposition ();
		if (flag == true) {
			EscapeResponseManager.RegisterResponse (this.gameObject, "OnBackButton", 1, 0);
		} else {
			EscapeResponseManager.UnRegisterResponse (this.gameObject);
		}
		PlayAni ();
	}

	public void OnSelected (SortOption view)
	{
		// Plays the tween in the current flag direction, which after an opening Toggle closes the
		// menu.
		PlayAni ();
		if (optionSlectedHandler != null) {
			HDebug.Log ("Clicked Index =" + view.index + "\n");
			// view.index is the position given in SetContent, so it indexes cfgList directly.
			optionSlectedHandler (this, new SimpleEventArgs (cfgList [view.index]));
		}
		HDebug.Log ("card list sorting order: selected\n");
	}

	public void SetContent (List<SortOptionCfg> cfgList)
	{
		this.cfgList = cfgList;
		for (int i = 0; i < cfgList.Count; i++) {
			SortOption option = Instantiate (optionPrefab) as SortOption;
			option.transform.parent = grid.transform;
			option.transform.localPosition = Vector3.zero;
			option.transform.localScale = Vector3.one;
			
			// Index i ties each option to cfgList[i], which OnSelected reads back.
			option.SetContent (i, cfgList [i].context, cfgList [i].isDesc,cfgList[i].value);
			if (!cfgList [i].displayArrow) {
				option.DisableOrder ();		
			}
		}
	}
}

public class SortOptionCfg
{
	public string context;
	public string prop;
	public bool isDesc;
	public int value;
	public bool displayArrow = true;

	public SortOptionCfg (string v_context, string v_prop, bool v_isDesc
		,bool displayArrow = true)
	{
		this.context = v_context;
		this.prop = v_prop;
		this.isDesc = v_isDesc;
		this.displayArrow = displayArrow;
	}
	
	/// <summary>
	/// Star-value form: ascending, with no arrow, and value gives the star count SortOption shows.
	/// </summary>
	public SortOptionCfg (string v_context, string v_prop, int v_value)
	{
		this.context = v_context;
		this.prop = v_prop;
		this.isDesc = false;
		this.value = v_value;
		this.displayArrow = false;
	}
}
