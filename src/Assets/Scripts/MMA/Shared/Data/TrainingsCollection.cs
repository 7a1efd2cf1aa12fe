/*
 * Holds a list of trainings carried by the SFS serializer, plus a dictionary that indexes them by
 * TrainingId. SetDictionary rebuilds the index from the list and throws on a repeated id.
 * AddTrainings appends to the list but indexes only ids not yet present, so a later duplicate
 * stays in the list while lookups keep the first one.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class TrainingsCollection : SerializableSFSType
	{
		public TrainingsCollection()
		{
		}
		
		private List<TrainingData> trainings;
		public List<TrainingData> Trainings {
			get {return trainings;}
			set {trainings = value;}
		}
		
		private Dictionary<int,TrainingData> trainingsDict = new Dictionary<int,TrainingData>();
		
		public void SetDictionary()
		{
			trainingsDict.Clear();
			for (int i=0; i<trainings.Count; i++)
			{
				TrainingData trainingData = trainings[i];
				trainingsDict.Add(trainingData.TrainingId, trainingData);
			}
		}
		
		public int TrainingsCount
		{
			get {return trainings.Count;}
		}
		
		public int TrainingsDictCount
		{
			get {return trainingsDict.Count;}
		}
		
		public TrainingData GetTrainingByIdx(int idx)
		{
			return trainings[idx];
		}
		
		public TrainingData GetTrainingFromDictionary(int idx)
		{
			// Keyed by TrainingId despite the parameter name. The index stays empty until
			// SetDictionary or AddTrainings fills it, and a missing key throws.
			return trainingsDict[idx];
		}
		
		public void AddTrainings(List<TrainingData> newTrainings)
		{
			trainings.AddRange(newTrainings);
			for (int i=0; i<newTrainings.Count; i++)
			{
				TrainingData trainingData = newTrainings[i];
				if (!trainingsDict.ContainsKey(trainingData.TrainingId))
				{
					trainingsDict.Add(trainingData.TrainingId, trainingData);
				}
			}
		}
	}
}
