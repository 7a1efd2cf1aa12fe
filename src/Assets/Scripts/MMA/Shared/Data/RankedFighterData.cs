/*
 * One row of a ranking: fighter id, name, rank points and rank position, each a plain get/set
 * property. Nothing here checks that the rank agrees with the points.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class RankedFighterData : SerializableSFSType {

		private int fighterId;
		private string name;
		private int rankPoints;
		private int rank;

		public RankedFighterData()
		{
		}
		
		public int FighterId
		{
			get { return fighterId; }
			set { fighterId = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public int RankPoints
		{
			get { return rankPoints; }
			set { rankPoints = value; }
		}
		public int Rank
		{
			get { return rank; }
			set { rank = value; }
		}
	}
}
