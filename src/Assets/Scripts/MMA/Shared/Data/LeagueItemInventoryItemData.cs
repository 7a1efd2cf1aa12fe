/*
 * An inventory item tied to a league. Besides the common item fields it records the league id,
 * whether that league is legal, temporary time and energy amounts, and two long time values.
 * Implementing InventoryItemData lets InventoryData store it and look it up alongside other item
 * kinds.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class LeagueItemInventoryItemData : SerializableSFSType, InventoryItemData {
		
		/// <summary>
		/// Used as the dictionary key in InventoryData.SetDictionary, so it must be unique within
		/// one inventory.
		/// </summary>
		private int itemId;
		
		private string name;
		/// <summary>
		/// InventoryData and PlayerData count an item as held only when Count is above zero.
		/// </summary>
		private int count;
		private int categoryId;
		
		private int price;
		private int premiumPrice;
		private int level;
		private int resourceId;
		
		private int leagueId;
		/// <summary>
		/// Stored separately from leagueId, and nothing here checks that the two agree.
		/// </summary>
		private bool legalLeague;
		
		private int tempTime;
		private int tempEnergy;
		
		private long time;
		private long timeLeft;



		public LeagueItemInventoryItemData()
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
		public int LeagueId
		{
			get { return leagueId; }
			set { leagueId = value; }
		}
		public bool LegalLeague
		{
			get { return legalLeague; }
			set { legalLeague = value; }
		}
		public int TempTime
		{
			get { return tempTime; }
			set { tempTime = value; }
		}
		public int TempEnergy
		{
			get { return tempEnergy; }
			set { tempEnergy = value; }
		}
		public long Time
		{
			get { return time; }
			set { time = value; }
		}

		public long TimeLeft
		{
			get { return timeLeft; }
			set { timeLeft = value; }
		}
	}
}
