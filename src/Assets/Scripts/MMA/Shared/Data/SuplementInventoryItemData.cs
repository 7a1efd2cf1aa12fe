/*
 * A plain data record for a supplement inventory item, carried by the SFS serializer and exposed
 * through the InventoryItemData interface. Every member is a field with a matching get/set
 * property and no logic. It holds item, category and resource ids, a name, a count, a price and a
 * premium price, a level, and health, energy and time values.
 */
using Sfs2X.Protocol.Serialization;
using com.gardedex.mma.shared.data;

namespace com.gardedex.mma.shared.data
{
	public class SuplementInventoryItemData : SerializableSFSType, InventoryItemData
	{
		/// <summary>
		/// Left empty, so every field keeps its default until it is set: Name starts null and the
		/// numbers start at 0.
		/// </summary>
		public SuplementInventoryItemData()
		{
		}
		
		private int itemId;
		public int ItemId {
			get {return itemId;}
			set {itemId = value;}
		}
		
		private string name;
		public string Name {
			get { return name; }
			set { name = value; }
		}
		
		private int count;
		public int Count {
			get { return count; }
			set { count = value; }
		}
		
		private int categoryId;
		public int CategoryId {
			get {return categoryId;}
			set {categoryId = value;}
		}
		
		private int price;
		public int Price {
			get { return price; }
			set { price = value; }
		}
		
		private int premiumPrice;
		public int PremiumPrice {
			get { return premiumPrice; }
			set { premiumPrice = value; }
		}
		
		private int level;
		public int Level {
			get { return level; }
			set { level = value; }
		}
		
		private int resourceId;
		public int ResourceId {
			get {return resourceId;}
			set {resourceId = value;}
		}
		
		private int health;
		public int Health {
			get {return health;}
			set {health = value;}
		}
		
		private int energy;
		public int Energy {
			get {return energy;}
			set {energy = value;}
		}
		
		private int time;
		public int Time {
			get {return time;}
			set {time = value;}
		}
	}
}
