/*
 * The server's reply to ItemService.getPrivateInventory(Ex) and PackService.getGlobalPack /
 * getCardVault: the stored cards and items, for each entry how many of them are in the global
 * pack, and (private inventory) the unlocked slot count and the gem cost of each further slot
 * count.
 */
using System.Collections.Generic;

public class InventoryVO : BaseVO
{
	public QuestRewardNewVO[] properties;
	public int[] numbersOfGlobal;
	public int slotNum;
	public Dictionary<string, int> slotCost;

	/// <summary>
	/// Fills the names and icons of the item entries.
	/// </summary>
	public void fixData()
	{
		if (properties == null)
			return;
		foreach (QuestRewardNewVO p in properties)
		{
			if (p != null && p.extra != null)
				p.extra.fixData();
		}
	}
}
