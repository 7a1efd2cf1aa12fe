/*
 * A money pack sold as an inventory item: the common item fields plus a currency string and a
 * float real-money price. Implementing InventoryItemData lets InventoryData hold it next to other
 * item kinds.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class MoneyPackItemData : SerializableSFSType, InventoryItemData
	{
		
		private int itemId;
		
		private string name;
		private int count;
		private int categoryId;
		
		private int price;
		private int premiumPrice;
		private int level;
		private int resourceId;
		
		/// <summary>
		/// A public field rather than a property like the others, and false unless set.
		/// </summary>
		public bool isSpecial = false;
		
		/// <summary>
		/// Currency and RealMoneyPrice are kept apart from Price and PremiumPrice, and nothing here
		/// converts between them.
		/// </summary>
		private string currency;
		private float realMoneyPrice;


		public MoneyPackItemData()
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

		public string Currency
		{
			get { return currency; }
			set { currency = value; }
		}

		public float RealMoneyPrice
		{
			get { return realMoneyPrice; }
			set { realMoneyPrice = value; }
		}
	}
}
