/*
 * A selectable VIP level entry in the intro list. SetContent stores the container, level, label
 * and description key and picks an icon. A click highlights the entry and reports it to the owning
 * VIPSwitchTabItem_Intro.
 */
using UnityEngine;

public class VIPIntroItem : MonoBehaviour
{

	public OTA_UITexture Icon;
	public UILabel Name;
	public GameObject Highlight;

	private string DescriptionKey;
	private int LV;
	VIPSwitchTabItem_Intro ItemsContainer;

	void Start () 
	{
		UIEventListener.Get (gameObject).onClick = OnItemSelected;
	}

	void OnItemSelected(GameObject obj)
	{
		OnSelected (true);
	}

	#region Properties
	/// <summary>
	/// The text is looked up on every read from the key built in SetContent. For example, level 3
	/// reads "vip.intro.des.lv3".
	/// </summary>
	public string Description
	{
		get
		{
			return DataStr.getString(DescriptionKey);
		}
	}
	#endregion

	#region Functions
	public void OnSelected(bool bSelected)
	{
		Highlight.SetActive (bSelected);
		if(bSelected && ItemsContainer != null)
		{
			ItemsContainer.OnSelectItem(this);
		}
	}

	public void SetContent(VIPSwitchTabItem_Intro container, int lv, string iconName = "")
	{
		ItemsContainer = container;
		LV = lv;
		Name.text = DataStr.getString ("vip.intro.level", lv);
		DescriptionKey = "vip.intro.des.lv" + lv;

		// Set icon
		if(string.IsNullOrEmpty(iconName))
		{
			Icon.SetMiscRes ("VIPLV_"+lv);
		}
		else
		{
			Icon.SetMiscRes (iconName);
		}
		
	}
	#endregion
}
