/*
 * Shop items. FixData splits each ItemVO's normalCost into a cost type and a base price and stamps
 * the local time, which GetPriceSale uses to end the discount. Call FixData first, or the getters
 * return 0 and null.
 */
using System;
using PrideRo;

public class ItemsVO : BaseVO
{
	public ItemVO[] items;
}

public class ItemVO
{
	public int			itemId;				// 真实ID
	public string		itemName;			// 道具名称
	public string		itemDesc;			// 道具描述
	public string		itemType;			// 道具类型：系统(System)，礼物(GiftBox)，宝箱(chest)
	public string		imageName;			// 美术资源
	public int			points;				// 道具价值
	public int			itemCount;			// 道具数量
    public int			enable;				// 是否销售 0:不可销售;1:可销售
	public string		normalCost;			// 购买价格
	public int			discount;			// 打折金额:0不存在打折
	public int			discountCountdown; 	// 打折持续时间单位秒:0不存在打折
	public int			downCount; 			// 被动技能库存：限购数量
	private int			mTimeStamp;			// 拿到物品的时间
	private int			mPriceNormal;		// 正常价格
	private string		costType;			// 购买类型
	public int			inventoryUse;		// 商城界面为:0
	public int			stack;				// Pack中：0 堆叠，1 不堆叠
	public int			guild;				// 公会盾牌：非公会盾牌-1，无公会盾牌-0，有公会盾牌-1

	public void FixData()
	{
		this.mTimeStamp 		= Utils.ToUnixTime(DateTime.Now);
		// normalCost must contain ':' with the type before it and the price after; for example,
		// "a:120" gives type a and price 120. A non-numeric price leaves 0.
		string[] ss 			= normalCost.Split(':');
		int.TryParse( ss[1] , out this.mPriceNormal );
		this.costType			= ss[0];
	}

	public string GetCostType()
	{
		return this.costType;
	}

	public int GetPriceNormal()
	{
		return this.mPriceNormal;
	}

	public int GetPriceSale()
	{
		int now					= Utils.ToUnixTime(DateTime.Now);
		// The discount holds while now is before the stamp plus discountCountdown. Stamped at 1000
		// with countdown 60, price 120 and discount 20 give 100 until 1060, then 120.
		bool isDiscoun			= now < this.mTimeStamp + this.discountCountdown;
		return isDiscoun ? this.mPriceNormal - this.discount : this.mPriceNormal;
	}

	public bool AtDiscount()
	{
		return this.discount > 0 && this.discountCountdown > 0;
	}
	
	public static bool IsChestBox(int id)
	{
		// Accepts 1001–1100 and 15000–18000, with both ends included.
		if(id > 1000 &&  id <= 1100) return true;
		if(id >= 15000 && id <= 18000) return true;
		return false;
	}
}
