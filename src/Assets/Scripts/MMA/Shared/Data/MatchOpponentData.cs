/*
 * Lists candidate opponents in four groups: legal fighters, illegal fighters, duel fighters and
 * players. Each list is set as an untyped ArrayList with no getter, then read back through a count
 * property and an index accessor that casts to the element type.
 */
using System.Collections;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	internal class MatchOpponentData : SerializableSFSType {

		private ArrayList		legalFighters;
		private ArrayList		players;
		private ArrayList		illegalFighters;
		private ArrayList		duelFighters;


		public MatchOpponentData()
		{
		}
		
		/// <summary>
		/// Until a list is assigned its field is null, so the matching count property throws
		/// NullReferenceException.
		/// </summary>
		public ArrayList LegalFighters
		{
			set { legalFighters = value; }
		}
		public ArrayList Players
		{
			set { players = value; }
		}
		public int LegalFightersCount
		{
			get { return legalFighters.Count; }
		}

		public ArrayList IllegalFighters
		{
			set { illegalFighters = value; }
		}
		
		/// <summary>
		/// An index outside the list throws ArgumentOutOfRangeException, and an element of another
		/// type throws InvalidCastException.
		/// </summary>
		public OpponentFighterData GetLegalFighterByIdx(int idx)
		{
			return (OpponentFighterData)legalFighters[idx];
		}
		
		public int IllegalFightersCount
		{
			get { return illegalFighters.Count; }
		}
		
		public OpponentFighterData GetIllegalFighterByIdx(int idx)
		{
			return (OpponentFighterData)illegalFighters[idx];
		}
		
		public int PlayersCount
		{
			get { return players.Count; }
		}
		
		public OpponentPlayerData GetPlayerByIdx(int idx)
		{
			return (OpponentPlayerData)players[idx];
		}
		
		public ArrayList DuelFighters
		{
			set { duelFighters = value; }
		}
		
		public int DuelFightersCount
		{
			get { return duelFighters.Count; }
		}
		
		public OpponentFighterData GetDuelFighterByIdx(int idx)
		{
			return (OpponentFighterData)duelFighters[idx];
		}
	}
}
