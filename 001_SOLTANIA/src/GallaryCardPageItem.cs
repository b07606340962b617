/*
 * Gallery page item that shows lock and new overlays and keeps its marked state on its data
 * object, so the mark belongs to the card data rather than to the item.
 */
using UnityEngine;

public class GallaryCardPageItem : UICardPageItem
{
	public GameObject lockMask;

	public GameObject newMask;

	public bool IsLocked
	{
		set
		{
			if (this.lockMask != null)
			{
				this.lockMask.gameObject.SetActive(value);
			}
		}
	}

	public bool IsNew
	{
		set
		{
			if (this.newMask != null)
			{
				this.newMask.gameObject.SetActive(value);
			}
		}
	}

	public override bool IsMarked
	{
		get
		{
			return !(this.data == null) && this.data.isMarked;
		}
		set
		{
			// Marking resets the tint to white in either direction.
			this.cardSprite.color = Color.white;
			if (this.data != null)
			{
				this.data.isMarked = value;
			}
			if (this.markButtonSprite != null)
			{
				this.markButtonSprite.enabled = value;
			}
		}
	}
}
