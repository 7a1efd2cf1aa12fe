/*
 * Holds idle-state data for a player: fighter records, messages and the two cash balances. Fighter
 * records arrive as an untyped ArrayList and are indexed by fighter id into a dictionary for
 * lookup, so that index must be rebuilt after the list is replaced.
 */
using System.Collections;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;
using System.Collections.Generic;

namespace com.gardedex.mma.shared.data
{
	internal class IdleData : SerializableSFSType {
		
		
		private ArrayList		idleFightersData;

		
		private MessagesCollection messagesCollection;
		
		private int baseCash = 0;
		private int premiumCash = 0;
		
		/// <summary>
		/// Filled only by SetIdleFighterDictionary and empty until then, so lookups return null
		/// before it runs.
		/// </summary>
		private Dictionary<int, IdleFighterData> idleFightersDataDict = new Dictionary<int, IdleFighterData>();

		public IdleData()
		{
		}

		/// <summary>
		/// Clears and rebuilds the index from the list; a null list throws, and two records with
		/// the same FighterId make Dictionary.Add throw.
		/// </summary>
		public void SetIdleFighterDictionary()
		{
			idleFightersDataDict.Clear();
			for (int i=0 ; i<idleFightersData.Count ; i++)
			{
				IdleFighterData ifd = (IdleFighterData)idleFightersData[i];
				idleFightersDataDict.Add(ifd.FighterId, ifd);
			}
		}
		
		public MessagesCollection MessagesCollection
		{
			get { return messagesCollection; }
			set { messagesCollection = value; }
		}
		public ArrayList IdleFightersData
		{
			set { idleFightersData = value; }
		}
		
		/// <summary>
		/// Returns null rather than throwing when the id is absent.
		/// </summary>
		public IdleFighterData GetIdleFighterDataFromDict(int fighterId)
		{
			if(idleFightersDataDict.ContainsKey(fighterId))
			{
				return idleFightersDataDict[fighterId];
			}
			return null;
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
	}
}
