/*
 * Holds one style as carried by the SFS serializer: its ids, its name and an untyped list of coach
 * records. A private helper indexes those coaches by CoachId in coachesDict.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Protocol.Serialization;
using Dravetro.Unity.Network.Client.SmartFoxWrapper;

namespace com.gardedex.mma.shared.data
{
	public class StyleData : SerializableSFSType
	{
		public StyleData()
		{
		}
		
		private int style_id;
		public int StyleId {
			get { return style_id; }
			set { style_id = value; }
		}
		
		private int group_id;
		public int GroupId {
			get { return group_id; }
			set { group_id = value; }
		}
		
		private ArrayList coaches;
		public ArrayList Coaches {
			get { return coaches; }
			set { coaches = value; }
		}
		
		private string name;
		public string Name {
			get { return name; }
			set { name = value; }
		}
		
		private Dictionary<int, CoachData> coachesDict = new Dictionary<int, CoachData>();
		
		/// <summary>
		/// Casts every element to CoachData. Dictionary.Add throws on a repeated CoachId, and the
		/// dictionary is not cleared first.
		/// </summary>
		private void MakeCoachesDict()
		{
			for (int i = 0; i < Coaches.Count; ++i)
			{
				CoachData coachData = (CoachData)Coaches[i];
				coachesDict.Add(coachData.CoachId, coachData);
			}
		}
	}
    
}
