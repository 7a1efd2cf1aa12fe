/*
 * Fills one training slot, identified by index, with a training id, a training combo id and an
 * intensification level.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class SlotData : SerializableSFSType {
		
		private int trainingId;
		private int trainingComboId;
		private int intensification;
		private int slotIdx;

		public SlotData()
		{
		}
		
		public int TrainingId
		{
			get { return trainingId; }
			set { trainingId = value; }
		}
		
		public int TrainingComboId
		{
			get { return trainingComboId; }
			set { trainingComboId = value; }
		}
		
		public int Intensification
		{
			get { return intensification; }
			set { intensification = value; }
		}
		
		public int SlotIdx
		{
			get { return slotIdx; }
			set { slotIdx = value; }
		}

		/// <summary>
		/// Marks the slot empty by setting its three contents to -1 while keeping SlotIdx; a fresh
		/// instance has them at 0 instead.
		/// </summary>
		public void Clear()
		{
			trainingId = -1;
    		trainingComboId = -1;
    		intensification = -1;
		}
	}
}
