/*
 * A clickable tab: clicking its own GameObject selects it and reports it to the owning container,
 * which then deselects the previous tab. Subclasses override SetContent and OnSelected.
 */
using UnityEngine;

public abstract class SwitchTabItem:MonoBehaviour
{
	public SwitchTabsContainer TabsContainer;
	
	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnTabSelected;
	}

	void OnTabSelected(GameObject obj)
	{
		OnSelected(true);
	}

	public virtual void SetContent(object content)
	{
	}
	
	public virtual void OnSelected(bool bSelected)
	{
		if(bSelected && TabsContainer != null)
		{
			TabsContainer.OnSelected(this);
		}
	}
}
