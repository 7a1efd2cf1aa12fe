/*
 * Describes a fighter slot as an inventory item with slot id, name, level, item id, count,
 * category, price, premium price and resource id, each a plain property over its field.
 */
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    /// <summary>
    /// Implements InventoryItemData, as GymData does, so either can be handled through that
    /// interface.
    /// </summary>
    public class FighterSlotData : SerializableSFSType, InventoryItemData {
        #region fields
        private int fighterSlotId;
        private string name;
        private int level;
        private int itemId;
		private int count;
		private int categoryId;
		private int price;
		private int premiumPrice;
        private int resourceId;
        #endregion



        #region constructor
        public FighterSlotData()
        {
        }

        #endregion

        #region getters and setters

        public int FighterSlotId
        {
            get { return fighterSlotId; }
            set { fighterSlotId = value; }
        }

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        #endregion

		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		public int Count {
			get {
				return count;
			}
			set {
				count = value;
			}
		}

		public int CategoryId {
			get {
				return categoryId;
			}
			set {
				categoryId = value;
			}
		}

		public int Price {
			get {
				return price;
			}
			set {
				price = value;
			}
		}

		public int PremiumPrice {
			get {
				return premiumPrice;
			}
			set {
				premiumPrice = value;
			}
		}

		public int Level{
			get {
				return level;
			}
			set {
				level = value;
			}
		}

        public int ResourceId
        {
            get { return resourceId; }
            set { resourceId = value; }
        }
	}
}
