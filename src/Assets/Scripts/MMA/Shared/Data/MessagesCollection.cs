/*
 * Holds a player's messages of any MessageData kind in an ArrayList, which must be assigned before
 * any count, read, remove or clear call.
 */
using System.Collections;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class MessagesCollection : SerializableSFSType {
		
		private ArrayList		messages;

		public MessagesCollection()
		{
		}
		public ArrayList Messages
		{
			set { messages = value; }
		}
		
		public int MessagesCount
		{
			get { return messages.Count; }
		}
		
		public MessageData GetMessageByIdx(int idx)
		{
			return (MessageData)messages[idx];
		}
		
		/// <summary>
		/// ArrayList.Remove drops only the first matching entry and does nothing when none matches.
		/// </summary>
		public void RemoveMessage(MessageData message)
		{
			messages.Remove(message);
		}
		
		public void Clear()
		{
			messages.Clear();
		}
	}
}
