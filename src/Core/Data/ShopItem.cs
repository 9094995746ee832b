/*
 * Data record for one shop entry: its boosts as name-to-count pairs, prices and discount,
 * categories, icon, owned count and active flag.
 */
using System.Collections.Generic;

namespace Core.Data
{
	public class ShopItem
	{
		public BoostData _BoostData;

		public bool _isOneBoost;

		public string id;

		public Dictionary<string, int> boosts = new Dictionary<string, int>();

		public int giftPrice;

		public int price;

		public int discount;

		public bool active;

		public string bonusId;

		public string icon;

		public string filterCategory;

		public string category;

		public int owned;
	}
}
