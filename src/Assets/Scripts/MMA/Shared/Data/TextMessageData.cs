/*
 * A MessageData entry carrying a plain text message and its title, alongside the message id,
 * player id and long timestamp shared with the other message kinds. Unlike them, it holds no
 * FightData.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class TextMessageData : SerializableSFSType, MessageData {

		private int messageId;
		
		private int playerId;
		private long dateTimeStamp;
		private string textMessage;
		private string title;

		public TextMessageData()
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
		
		public string TextMessage
		{
			get		{	return textMessage;	}
			set		{	textMessage = value;	}
		}
		
		public string Title
		{
			get		{	return title;	}
			set		{	title = value;	}
		}
		
		public int MessageId
		{
			get		{	return messageId;	}
			set		{	messageId = value;	}
		}
	}
}
