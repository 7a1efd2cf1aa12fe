/*
 * Describes one booster item held in an inventory: its identity, stack count, category, shop
 * prices in two currencies, level, resource reference, three boost strengths and a remaining time.
 * It implements InventoryItemData alongside SerializableSFSType, so an object received from the
 * server can be handled anywhere that interface is expected. Every member is a plain field-backed
 * property with no checks.
 */
using System;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class BoosterInventoryItemData : SerializableSFSType, InventoryItemData
    {
        private int itemId;
        private String name;
        private int count;
        private int categoryId;
        private int price;
        private int premiumPrice;
        private int level;
        private int resourceId;
        /// <summary>
        /// Three independent strength values, one per boosted quantity; this class never combines
        /// or limits them.
        /// </summary>
        private int healthBoostStrength;
        private int energyBoostStrength;
        private int timeBoostStrength;
        /// <summary>
        /// Typed long, unlike the int fields, so large remaining-time values fit; this class does
        /// not fix the unit.
        /// </summary>
        private long timeLeft;

        /**
         * Paramterless constructor is needed for automatizetic deserialization to work.
         * */

        public BoosterInventoryItemData()
        {
        }

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Stored as given; zero or negative counts are not rejected here.
        /// </summary>
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public int Price
        {
            get { return price; }
            set { price = value; }
        }

        public int PremiumPrice
        {
            get { return premiumPrice; }
            set { premiumPrice = value; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public int ResourceId
        {
            get { return resourceId; }
            set { resourceId = value; }
        }

        public int HealthBoostStrength
        {
            get { return healthBoostStrength; }
            set { healthBoostStrength = value; }
        }

        public int EnergyBoostStrength
        {
            get { return energyBoostStrength; }
            set { energyBoostStrength = value; }
        }

        public int TimeBoostStrength
        {
            get { return timeBoostStrength; }
            set { timeBoostStrength = value; }
        }

        public long TimeLeft
        {
            get { return timeLeft; }
            set { timeLeft = value; }
        }
    }
}
