/*
 * One buyable VIP pack slot. SetContent fills the price, name, icon and description from an ItemVO
 * and its configured resource paths. It records the id and price that VIPPackContainer uses when
 * buying, and hooks up the click. Selecting the slot reports it to the container and toggles the
 * highlight.
 */
using UnityEngine;

public class VIPPack : MonoBehaviour
{
	public OTA_UITexture OTAIcon;
	public UILabel Name;
	public UILabel PriceLabel;
	public GameObject Highlight;

	public VIPPackContainer Container;
	public int ID;

	private string DescStr;
	public int Price;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetContent(ItemVO item)
	{
		item.FixData();
		
		var price = item.GetPriceNormal();
		Price = price;
		PriceLabel.text = price.ToString();
		string name = string.Empty;
		string desc = string.Empty;
		string iconPath = string.Empty;
		// ItemPathConfig fills the name, description and icon path through the ref arguments,
		// which start empty.
		ResourcePathConfig.ItemPathConfig(1, item.itemId, ref name, ref desc, ref iconPath);
		Name.text = name;
		OTAIcon.SetMiscRes(iconPath);
		DescStr = desc;

		// The click handler is hooked here rather than in Start, so a slot that is never filled
		// has no handler from this class.
		UIEventListener.Get(gameObject).onClick = OnPackSelected;

		ID = item.itemId;
	}

	private void OnPackSelected(GameObject obj)
	{
		OnSelected(true);
	}
	
	public void OnSelected(bool bSelected)
	{
		if(bSelected && Container != null)
		{
			Container.OnSelected(this);
		}

		// The highlight follows selection in both directions; the container calls this with false
		// on the previous pack.
		Highlight.SetActive( bSelected );
	}

	#region Properties
	public string Description
	{
		get
		{
			return DescStr;
		}
	}
	#endregion
}
