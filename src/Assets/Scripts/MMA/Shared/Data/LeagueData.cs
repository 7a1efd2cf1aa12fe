/*
 * Names a league by id. The nested Type enum separates legal from illegal leagues but is not
 * stored in this class.
 */
using System;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class LeagueData : SerializableSFSType {
		
		private int leagueId;
		private string name;
		
		public enum Type
		{
			LEGAL,
			ILLEGAL
		}

		public LeagueData()
		{
		}

		public int LeagueId
		{
			get { return leagueId; }
			set { leagueId = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
