/*
 * A MessageData entry for a league promotion with the same shape as the fight message: message id,
 * player id, a long timestamp and an attached FightData, all set through plain properties.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class LeaguePromotionMessageData : SerializableSFSType, MessageData {

		private int messageId;
		
		private int playerId;
		private long dateTimeStamp;
		private FightData fightData;

		public LeaguePromotionMessageData()
		{
		}

		public int PlayerId
		{
			get { return playerId; }
			set { playerId = value; }
		}
		
		public long DateTimeStamp
		{
			get		{	return dateTimeStamp;	}
			set		{	dateTimeStamp = value;	}
		}
		
		public FightData FightData
		{
			get		{	return fightData;	}
			set		{	fightData = value;	}
		}
		
		public int MessageId
		{
			get		{	return messageId;	}
			set		{	messageId = value;	}
		}
	}
}
