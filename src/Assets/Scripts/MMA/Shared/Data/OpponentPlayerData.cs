/*
 * Identifies a player offered as an opponent by id and name; MatchOpponentData returns these from
 * its players list.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class OpponentPlayerData : SerializableSFSType {

		private int playerId;
		private string name;

		public OpponentPlayerData()
		{
		}
		
		public int PlayerId
		{
			get { return playerId; }
			set { playerId = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
