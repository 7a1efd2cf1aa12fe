/*
 * Pairs a martial art group id with its name, both read and written through plain properties.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class MartialArtGroupData : SerializableSFSType {
		
		private int groupId;
		private string name;

		public MartialArtGroupData()
		{
		}
		public int GroupId
		{
			get { return groupId; }
			set { groupId = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
