using System;
using System.Collections;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class SlotsCollection : SerializableSFSType {

		/// <summary>
		/// Starts empty, but the Slots setter accepts null, after which SlotsCount and the
		/// comparisons throw.
		/// </summary>
		ArrayList slots = new ArrayList();

		public SlotsCollection ()
		{
		}

		public ArrayList Slots {
			get {
				return this.slots;
			}
			set {
				slots = value;
			}
		}

		
		public int SlotsCount {
			get {
				return slots.Count;
			}
		}
		
		public SlotData GetSlotByIdx(int idx)
		{
			return (SlotData)slots[idx];
		}
		
		public void Add(SlotData newSlot)
		{
			slots.Add(newSlot);
		}
		
		public void RemoveAll()
		{
			slots.Clear();
		}
		
		/// <summary>
		/// Slots are compared in order by Intensification, SlotIdx and TrainingId; TrainingComboId
		/// is ignored, so collections differing only there are equal.
		/// </summary>
		public bool Equality(SlotsCollection a)
		{
			// ReferenceEquals instead of == so the check doesn't recurse into the overloaded
			// operator.
			if (Object.ReferenceEquals(this, a)) {
				return true;
			}
			if (Object.ReferenceEquals(a, null)) {
				return false;
			}
			if (this.SlotsCount == a.SlotsCount)
			{
				bool returnValue = true;
				for (int i=0 ; i<this.SlotsCount ; i++)
				{
					SlotData sd0 = (SlotData)this.slots[i];
					SlotData sd1 = (SlotData)a.slots[i];
					if ((sd0.Intensification != sd1.Intensification) ||
						(sd0.SlotIdx != sd1.SlotIdx) ||
						(sd0.TrainingId != sd1.TrainingId))
					{
						returnValue = false;
					}
				}
				return returnValue;
			}
			return false;
		}
		
		public override bool Equals(System.Object obj)
		{
			// first ensure it's an SlotsCollection and then
			// forward equality check to type-safe overloaded form
			if (obj is SlotsCollection) {
				return this.Equality((SlotsCollection)obj);
			}
			else {
				return false;
			}
		}
		
		/// <summary>
		/// Stays reference-based while Equals compares contents, so equal collections may hash
		/// differently.
		/// </summary>
		public override int GetHashCode ()
		{
			// overridden together with Equals to avoid the compiler warning
			return base.GetHashCode ();
		}
		
		/// <summary>
		/// Repeats the Equality logic; change both together.
		/// </summary>
		public static bool operator == (SlotsCollection a, SlotsCollection b) 
		{
		
			// if they are the same then they're equal
			if (Object.ReferenceEquals(a, b)) {
				return true;
			}
			if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null)) {
				return false;
			}
		
			// if they have the same number of elements in the collection
			// check to see if they are equal element by element
			if (a.SlotsCount == b.SlotsCount)
			{
				bool returnValue = true;
				for (int i=0 ; i<a.SlotsCount ; i++)
				{
					SlotData sd0 = (SlotData)a.slots[i];
					SlotData sd1 = (SlotData)b.slots[i];
					if ((sd0.Intensification != sd1.Intensification) ||
						(sd0.SlotIdx != sd1.SlotIdx) ||
						(sd0.TrainingId != sd1.TrainingId))
					{
						returnValue = false;
					}
				}
				return returnValue;
			}
			return false;
		}
		
		public static bool operator != (SlotsCollection a, SlotsCollection b) {
			return !(a == b);
		}
	}
}
