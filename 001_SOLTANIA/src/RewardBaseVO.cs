/*
 * One reward as the server sends it: type (1 item, 2 card, 3 virtual item), subtype (the id
 * within that type) and count. fixData fills the display name, description and icon path.
 */
public class RewardBaseVO
{
	public const int TYPE_ITEM = 1;
	public const int TYPE_CARD = 2;
	public const int TYPE_VITEM = 3;

	public const int VITEM_AP = 1;
	public const int VITEM_BP = 2;
	public const int VITEM_FRIEND_POINT = 5;

	public int type;
	public int subtype;
	public int count;
	public int own;
	public int gId;
	public SpecialItemType specialType;
	public int param1;

	public string fix_name;
	public string fix_desc;
	public string fix_icon;

	public virtual void fixData()
	{
		ResourcePathConfig.ItemPathConfig(type, subtype, ref fix_name, ref fix_desc, ref fix_icon);
	}

	/// <summary>
	/// The card table entry for a card reward, null for any other type.
	/// </summary>
	public GDS_CardVO GetCard()
	{
		if (type != TYPE_CARD)
		{
			return null;
		}
		return GDSProxy.Instance.gds_GetCard(subtype);
	}

	public bool IsVAp()
	{
		return type == TYPE_VITEM && subtype == VITEM_AP;
	}

	public bool IsVBp()
	{
		return type == TYPE_VITEM && subtype == VITEM_BP;
	}

	public bool IsFrindPoint()
	{
		return type == TYPE_VITEM && subtype == VITEM_FRIEND_POINT;
	}

	public int GetVApCount()
	{
		return IsVAp() ? count : 0;
	}

	public int GetVBpCount()
	{
		return IsVBp() ? count : 0;
	}

	public int GetFriendPointCount()
	{
		return IsFrindPoint() ? count : 0;
	}
}
