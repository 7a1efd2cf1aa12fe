/*
 * Holds a logged-in player's state: cash, login, tutorial progress, fighters, trainings, combos,
 * inventory, messages, gyms and fighter slots. Fighters arrive as an ArrayList and are mirrored in
 * a dictionary keyed by FighterId, while gyms and fighter slots are derived from inventory items
 * by category name. SetAllDictionaries builds these indexes and must run after the collections are
 * assigned and before any lookup. The cash setters also refresh the main scene's top bar through
 * Gina.
 */
using System.Collections;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;
using System.Collections.Generic;

namespace com.gardedex.mma.shared.data
{
	using Tutorials = Tutorial.Tutorials;

	public class PlayerData : SerializableSFSType {
		
		private string login;
		
		private int baseCash = 0;
		private int premiumCash = 0;
		private int playerId = 0;
		private int tutorial = 0;
		
		private int unlockedFighterSlots = 0;
		
		private int dailyRewardStatus = 0;
		
		private ArrayList		fighters;
		private TrainingsCollection trainingsCollection;
		private CombosCollection combosCollection;
		
		private ArrayList combos;
		
		private InventoryData inventory;
		private MessagesCollection messagesCollection;
		
		private ArrayList		gyms;
		
		/// <summary>
		/// Mirrors fighters by FighterId. AddFighter updates both the list and this dictionary,
		/// while assigning Fighters does not touch it.
		/// </summary>
		private Dictionary<int, FighterData>		fightersDict = new Dictionary<int, FighterData>();
		
		private ArrayList fighterSlots = new ArrayList();

		public PlayerData()
		{
		}

		public int PlayerId
		{
			get { return playerId; }
			set { playerId = value; }
		}

		public string Login
		{
			get { return login; }
			set { login = value; }
		}

		public int BaseCash
		{
			get { return baseCash; }
			// Every assignment, even of an unchanged value, also pushes the cash to the top bar,
			// so Gina.Instance.mainScene must exist when this runs.
			set 
			{ 
				baseCash = value;
				Gina.Instance.mainScene.SetTopBarCash (baseCash);
			}
		}
		
		public int PremiumCash
		{
			get { return premiumCash; }
			set 
			{ 
				premiumCash = value;
				Gina.Instance.mainScene.SetTopBarCash (premiumCash:premiumCash);
			}
		}

		public int UnlockedFighterSlots
		{
			get { return unlockedFighterSlots; }
			set { unlockedFighterSlots = value; }
		}

		public ArrayList Fighters
		{
			get { return fighters; }
			set { fighters = value; }
		}
		
		public int FightersCount
		{
			get { return fighters.Count; }
		}
		
		public FighterData GetFighterByIdx(int idx)
		{
			return (FighterData)fighters[idx];
		}
		
		/// <summary>
		/// Throws KeyNotFoundException for an unknown id, or before the dictionary has been filled.
		/// </summary>
		public FighterData GetFighterFromDictionary(int fighterId)
		{
			return fightersDict[fighterId];
		}
		
		/// <summary>
		/// On a repeated FighterId, Dictionary.Add throws after the fighter has already been added
		/// to the list.
		/// </summary>
		public void AddFighter(FighterData fighter)
		{
			fighters.Add(fighter);
			fightersDict.Add (fighter.FighterId, fighter);
		}

		public TrainingsCollection TrainingsCollection
		{
			get { return trainingsCollection; }
			set { trainingsCollection = value; }
		}

		public CombosCollection CombosCollection
		{
			get { return combosCollection; }
			set { combosCollection = value; }
		}

		public InventoryData Inventory
		{
			get { return inventory; }
			set { inventory = value; }
		}

		public MessagesCollection MessagesCollection
		{
			get { return messagesCollection; }
			set { messagesCollection = value; }
		}

		public ArrayList Gyms
		{
			set { gyms = value; }
		}
		
		public int GymsCount
		{
			get { return gyms.Count; }
		}
		
		/// <summary>
		/// Reads the template gym at the same index from GameData, so both lists must share one
		/// order. It copies the template's Trainings onto the stored gym and sets RequiredLevel
		/// from Level on every call, changing the stored object.
		/// </summary>
		public GymData GetGymByIdx(int idx)
		{
			GymData gymTemplate = Gina.GetInstance().GameData.GetGymByIdx(idx);
			GymData gym = (GymData)gyms[idx];
			gym.Trainings = gymTemplate.Trainings;
			gym.RequiredLevel = gym.Level;
			return gym;
		}
		
		public int FighterSlotsCount
		{
			get { return fighterSlots.Count; }
		}
		
		public int DailyRewardStatus
		{
			get { return dailyRewardStatus; }
			set { dailyRewardStatus = value; }
		}
		
		/// <summary>
		/// Casts the stored inventory item to FighterSlotData; an item of another type throws
		/// InvalidCastException.
		/// </summary>
		public FighterSlotData GetFighterSlotByIdx(int idx)
		{
			return (FighterSlotData)fighterSlots[idx];
		}

		public int Tutorial
		{
			// When SkipAllTutorials is set, this reports Tutorials.ALL without changing the stored
			// value; ActualTutorial always returns the stored value.
			get 
			{
				if (Gina.GetInstance().SkipAllTutorials == true)
					return (int)Tutorials.ALL;
				else
					return tutorial; 
			}
			set { tutorial = value; }
		}

		public Tutorial.Tutorials ActualTutorial
		{
			get { return (Tutorial.Tutorials)tutorial; }
			set { tutorial = (int)value; }
		}

		public List<FighterData> GetFighters()
		{
			//trasforms the Arraylist of FighterData in a List
			List<FighterData> fighters_list = new List<FighterData>();
			for (int i = 0; i < fighters.Count; i++)
			{
				fighters_list.Add((FighterData)fighters[i]);
			}
			return fighters_list;
		}
		
		/// <summary>
		/// Adds only ids not yet present, so an existing entry keeps its old object;
		/// SetFighterInDictionary is what replaces an entry.
		/// </summary>
		public void SetFightersDictionary ()
		{
			for (int i=0 ; i<fighters.Count ; i++)
			{
				FighterData f = (FighterData)fighters[i];
				if (!fightersDict.ContainsKey(f.FighterId))
				{
					fightersDict.Add(f.FighterId, f);
				}
			}
		}
		
		/// <summary>
		/// Returns 0 for an empty list, and also when no fighter's Level is above 0.
		/// </summary>
		public int GetFighterHighestLevel()
		{
			int level = 0;
			for (int i=0 ; i<fighters.Count ; i++)
			{
				FighterData f = (FighterData)fighters[i];
				if (f.Level > level)
				{
					level = f.Level;
				}
			}
			return level;
		}
		
		public void SetFighterInDictionary (FighterData fighter)
		{
			fightersDict[fighter.FighterId] = fighter;
		}
		
		/// <summary>
		/// Fighters are indexed only while the dictionary is empty. The three collections'
		/// dictionaries are rebuilt next, and gyms and slots are derived last from the inventory
		/// list. Any of these members being null throws.
		/// </summary>
		public void SetAllDictionaries()
		{
			if (fightersDict.Count == 0)
			{
				SetFightersDictionary();
			}
			combosCollection.SetDictionary();
			trainingsCollection.SetDictionary();
			inventory.SetDictionary();
			SetGymsArray();
			SetFighterSlotsArray();
		}
		
		private void SetGymsArray()
		{
			gyms.Clear();
			// If several categories match, the last one wins; with no match the id stays -1, and
			// only items whose CategoryId is -1 are taken.
			string categoryName = "Gyms";
			int categoryId = -1;
			Gina gina = Gina.Instance;
			for (int i=0 ; i<gina.GameData.ItemCategoriesCount ; i++)
			{
				ItemCategoryData icd = gina.GameData.GetItemCategoryByIdx(i);
				if (icd.Name == categoryName)
				{
					categoryId = icd.CategoryId;
				}
			}
			for (int i=0 ; i<inventory.ItemsCount ; i++)
			{
				InventoryItemData iid = inventory.GetItemByIdx(i);
				if (iid.CategoryId == categoryId)
				{
					// Items are stored as InventoryItemData, and GetGymByIdx later casts them to
					// GymData.
					gyms.Add(iid);
				}
			}
		}
		
		public void SetFighterSlotsArray()
		{
			fighterSlots.Clear();
			// Reset before counting. For example, three slot items with counts 1, 0 and 2 give
			// FighterSlotsCount 3 and UnlockedFighterSlots 2.
			unlockedFighterSlots = 0;
			string categoryName = "FighterSlots";
			int categoryId = -1;
			Gina gina = Gina.Instance;
			for (int i=0 ; i<gina.GameData.ItemCategoriesCount ; i++)
			{
				ItemCategoryData icd = gina.GameData.GetItemCategoryByIdx(i);
				if (icd.Name == categoryName)
				{
					categoryId = icd.CategoryId;
				}
			}
			for (int i=0 ; i<inventory.ItemsCount ; i++)
			{
				InventoryItemData iid = inventory.GetItemByIdx(i);
				if (iid.CategoryId == categoryId)
				{
					fighterSlots.Add(iid);
					if (iid.Count > 0)
					{
						unlockedFighterSlots++;
					}
				}
			}
		}
	}
}
