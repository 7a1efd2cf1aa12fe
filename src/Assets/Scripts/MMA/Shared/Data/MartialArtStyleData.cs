/*
 * Describes a martial art style: its id, name and three whole-number ratings for attack, defence
 * and grappling. Each is a plain get/set property with no range checks.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class MartialArtStyleData : SerializableSFSType {
		
		private int styleId;
		private string name;
		private int attack;
		private int defence;
		private int grappling;

		public MartialArtStyleData()
		{
		}

		public int StyleId
		{
			get { return styleId; }
			set { styleId = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public int Attack
		{
			get { return attack; }
			set { attack = value; }
		}
		public int Defence
		{
			get { return defence; }
			set { defence = value; }
		}
		public int Grappling
		{
			get { return grappling; }
			set { grappling = value; }
		}
	}
}
