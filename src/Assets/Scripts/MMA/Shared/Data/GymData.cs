/*
 * Describes one gym as an inventory item. It has the same item fields as FighterSlotData plus gym
 * limits (maximum intensification, slot count, maximum stat value), its own TrainingsCollection
 * and a required level. Every property is a direct get and set over its field, with no checks or
 * derived values.
 */
using Sfs2X.Protocol.Serialization;


namespace com.gardedex.mma.shared.data
{
    /// <summary>
    /// No constructor is declared, so C# supplies a public parameterless one, matching the explicit
    /// empty constructors of the other data classes.
    /// </summary>
    public class GymData : SerializableSFSType, InventoryItemData
    {
        #region fields
            private int gymId;
            private string name;
            private int level;
            private int itemId;
            private int count;
            private int categoryId;
            private int price;
            private int premiumPrice;
            private int resourceId;
            private int maxIntensification;
            private int slotsCount;
            private int maxStatValue;

            /// <summary>
            /// A TrainingsCollection of its own, the same type GameData exposes as Trainings.
            /// </summary>
            private TrainingsCollection trainings;
            private int requiredLevel;
		#endregion

		#region getters and setters

		public int GymId{
			get { return gymId; }
			set { gymId = value; }
		}

		public int ItemId {
			get { return itemId; }
			set { itemId = value; }
		}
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

		public int Level {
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

        public TrainingsCollection Trainings
        {
            get { return trainings; }
            set { trainings = value; }
        }

        public int MaxIntensification
        {
            get { return maxIntensification; }
            set { maxIntensification = value; }
        }

        public int SlotsCount
        {
            get { return slotsCount; }
            set { slotsCount = value; }
        }

        public int MaxStatValue
        {
            get { return maxStatValue; }
            set { maxStatValue = value; }
        }

        /// <summary>
        /// Kept separate from Level; nothing here compares the two.
        /// </summary>
        public int RequiredLevel
        {
            get { return requiredLevel; }
            set { requiredLevel = value; }
        }
        #endregion
    }
}
