/*
 * Describes a purchasable money item: a category, a string item id, a double price, and active and
 * special markers stored as ints rather than bools, with no checks on their values.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class MoneyItemData : SerializableSFSType {
		
		private int category;
		private string itemId;
		private double price;
		private int isActive;
		private int isSpecial;

		public MoneyItemData()
		{
		}

		public int Category
		{
			get { return category; }
			set { category = value; }
		}
		public string ItemId
		{
			get { return itemId; }
			set { itemId = value; }
		}
		public double Price
		{
			get { return price; }
			set { price = value; }
		}
		public int IsActive
		{
			get { return isActive; }
			set { isActive = value; }
		}
		public int IsSpecial
		{
			get { return isSpecial; }
			set { isSpecial = value; }
		}
	}
}
