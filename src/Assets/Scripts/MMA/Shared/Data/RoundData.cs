/*
 * One round of a fight, holding its index and its HitData entries in order. The hits list has no
 * getter, and HitsCount and GetHitByIdx both throw while it is unassigned.
 */
using System;
using System.Collections;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class RoundData : SerializableSFSType {
		
		private int index;
		private ArrayList		hits;

		public RoundData()
		{
		}
		
		public int Index
		{
			get { return index; }
			set { index = value; }
		}
		
		public ArrayList Hits
		{
			set { hits = value; }
		}
		
		public int HitsCount
		{
			get { return hits.Count; }
		}
		
		public HitData GetHitByIdx(int idx)
		{
			return (HitData)hits[idx];
		}
	}
}
