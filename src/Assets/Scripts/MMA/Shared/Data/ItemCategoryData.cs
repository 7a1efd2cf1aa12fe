/*
 * Pairs an item category id with a name; PlayerData finds the categories named "Gyms" and
 * "FighterSlots" by comparing this name.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class ItemCategoryData : SerializableSFSType {
		
		private int categoryId;
		private string name;

		public ItemCategoryData()
		{
		}
		public int CategoryId
		{
			get { return categoryId; }
			set { categoryId = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
