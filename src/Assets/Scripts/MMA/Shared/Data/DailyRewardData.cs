/*
 * Describes one daily reward entry: an id, amounts of base and premium cash, an item id and a
 * cost, all plain integer properties with no checks. The parameterless constructor lets Sfs2X
 * deserialization create the object before it fills in the values.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class DailyRewardData : SerializableSFSType
    {
        private int id;
        private int baseCash;
        private int premiumCash;
        private int itemId;
        private int cost;

        public DailyRewardData() { }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int BaseCash
        {
            get { return baseCash; }
            set { baseCash = value; }
        }

        public int PremiumCash
        {
            get { return premiumCash; }
            set { premiumCash = value; }
        }

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public int Cost
        {
            get { return cost; }
            set { cost = value; }
        }
    }
}
