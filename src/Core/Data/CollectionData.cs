/*
 * Plain data holders for one collection and its items: each has a name, icon, position, unlock
 * price and more, and an item also carries an anchor point and a weight.
 */
using System.Collections.Generic;

namespace Core.Data
{
    /// <summary>
    /// One collection from params/collections with its items.
    /// </summary>
    public class CollectionData
    {
        public string name;
        public string id;
        public string icon;
        public string bonusId;
        public string localeId;
        public string description;
        public int x;
        public int y;
        public int unlockPrice;
        /// <summary>
        /// Starts as an empty list, so a collection with no items still enumerates safely.
        /// </summary>
        public List<CollectionItem> Items = new List<CollectionItem>();
    }

    public class CollectionItem
    {
        public string icon;
        public string name;
        public string anchorPoint;
        public int id;
        public int x;
        public int y;
        public int unlockPrice;
        public int weight;
    }
}
