/*
 * Holds the purchasable package lists and offers two lookups keyed by store product id.
 * PayoutByProductId searches only result.packages. ProductIds joins the product ids of packages
 * and then of packagesCoupon into one array, in that order.
 */
using System.Collections.Generic;
using System.Linq;

public class PayoutVO : BaseVO
{
    public PayoutResult result;

    public class PayoutResult
    {
        /// <summary>
        /// milesec
        /// </summary>
        public int startTime;
        /// <summary>
        /// milesec
        /// </summary>
        public int endTime;

        public List<Payout> packages;
		public List<Payout> packagesCoupon;

        public string externalTrkid;
    }

    public class Payout
    {
        public int payoutid;
        public int currency;
        public bool isMonthCard;
        public int day = 30;
        public bool canBuy;
        public int extraGem;
        public string price;
        public string description;
        public string itunes_productid;
        public DeckItemVO card;
        public int guildGiftPoint;
        public RewardBaseVO[] items;

        public string special;
        // new add
        public bool showOffer;
        public string offerTitle;
        public string bonus_description;
    }

    /// <summary>
    /// Returns the first package whose itunes_productid equals productId, or null when none does;
    /// coupon packages are not searched.
    /// </summary>
    public Payout PayoutByProductId(string productId)
    {
        return result.packages.Find((p) => p.itunes_productid == productId);
    }

    /// <summary>
    /// Both lists must be non-null. For packages with ids A and B and one coupon package with id C,
    /// the result is A, B, C, and duplicate ids are kept.
    /// </summary>
    public string[] ProductIds()
    {
        string[] packageIds = result.packages.ConvertAll<string>((payout) => payout.itunes_productid).ToArray();
        string[] couponPackageIds = result.packagesCoupon.ConvertAll<string>((payout) => payout.itunes_productid).ToArray();

        var returnList = new List<string>(packageIds);
        returnList.AddRange(new List<string>(couponPackageIds));
        return returnList.ToArray();
    }
}
