/*
 * Builds three SquadInfo rows from the template in Awake, stacked downward space units apart. Each
 * row's edit click is forwarded through editHandler with unchanged args. SetConent fills every row
 * from DeckProxy's ATK, HP, lock state and unlock level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SquadList : MonoBehaviour {

	public SquadInfo template;   ///  信息面板

	public int space = 160;

	private List<SquadInfo> mList = new List<SquadInfo>();

    public event EventHandler<SimpleEventArgs> editHandler;

	void Awake()
	{
		for(int i=0;i<3;++i)
		{
			SquadInfo info = GameObject.Instantiate(template) as SquadInfo;
			info.transform.parent = this.transform;
			info.transform.localScale = new Vector3(1,1,1);
			// Row i sits at y = -i*space, so with space 160 the rows are at 0, -160 and -320.
			info.transform.localPosition = new Vector3(0, -i* space,0);
			info.SetIndex(i);
            info.clickHandler += OnEditClick;
			mList.Add(info);
		}
	}

    void OnEnable()
    {
    }

	void Start()
	{
	}

	public void SetConent()
    {
		DeckProxy proxy = GetProxy();
		
		// Reads squads 0 to 2, matching the three rows made in Awake.
		for (int i = 0; i < 3; ++i)
		{
			int atk = proxy.CaculateSquadProperty(i, "ATK");
			int hp = proxy.CaculateSquadProperty(i, "HP");
			bool locked = proxy.IsSquadLocked(i);
			int unlockLevel = proxy.GetUnlockLevel(i);
			mList[i].SetInfo(atk, hp, locked, unlockLevel);
		}
		
	}

    /// evential callback
    private void OnEditClick(object sender, SimpleEventArgs args)
    {
        if (editHandler != null)
            editHandler(this, args);
    }

    DeckProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}
