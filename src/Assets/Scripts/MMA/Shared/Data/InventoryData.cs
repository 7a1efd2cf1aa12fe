/*
 * Holds a player's inventory as a list of InventoryItemData, plus a dictionary keyed by ItemId
 * that SetDictionary rebuilds from that list.
 */
using System.Collections;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;
using System.Collections.Generic;

namespace com.gardedex.mma.shared.data
{
	public class InventoryData : SerializableSFSType {
		
		private ArrayList		items;

		private Dictionary<int, InventoryItemData>		itemsDict = new Dictionary<int, InventoryItemData>();

		public InventoryData()
		{
		}
		public ArrayList Items
		{
			set { items = value; }
		}
		
		public int ItemsCount
		{
			get { return items.Count; }
		}
		
		public InventoryItemData GetItemByIdx(int idx)
		{
			return (InventoryItemData)items[idx];
		}
		
		/// <summary>
		/// Reads only the dictionary, so it throws KeyNotFoundException when the id is missing or
		/// when SetDictionary has not run since the items changed; the argument is matched against
		/// ItemId.
		/// </summary>
		public InventoryItemData GetItemFromDict(int idx)
		{
			return itemsDict[idx];
		}
		
		/// <summary>
		/// Rebuilds the dictionary first, then counts the items of the category whose Count is
		/// above zero, so items with Count 0 are left out.
		/// </summary>
		public int GetNumberOfCategoryInInventory(int categoryId)
		{
			SetDictionary();
			int num = 0;
			foreach (InventoryItemData iid in itemsDict.Values)
			{
				if (iid.CategoryId == categoryId && iid.Count > 0)
				{
					num++;
				}
			}
			return num;
		}
		
		/// <summary>
		/// A null list throws, and a repeated ItemId makes Dictionary.Add throw.
		/// </summary>
		public void SetDictionary()
		{
			itemsDict.Clear();
			for (int i=0 ; i<items.Count ; i++)
			{
				InventoryItemData iid = (InventoryItemData)items[i];
				itemsDict.Add(iid.ItemId, iid);
			}
		}
	}
}
