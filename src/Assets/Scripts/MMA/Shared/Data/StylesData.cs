/*
 * Holds style and training configuration carried by the SFS serializer: change costs, an untyped
 * list of styles and a hashtable that maps training ids to gym levels. The lookup methods build
 * typed dictionaries from these raw collections the first time they are used, which they detect by
 * the dictionary being empty. Later calls reuse those dictionaries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class StylesData :  SerializableSFSType
	{
		public StylesData()
		{
		}
		
		private int styleChangeCost;
		public int StyleChangeCost {
			get { return styleChangeCost; }
			set { styleChangeCost = value; }
		}
		
		private int trainerChangeCost;
		public int TrainerChangeCost {
			get { return trainerChangeCost; }
			set { trainerChangeCost = value; }
		}
		
		private int trainingsChangeCost;
		public int TrainingsChangeCost {
			get { return trainingsChangeCost; }
			set { trainingsChangeCost = value; }
		}
		
		private Hashtable training2GymAssignment;
		public Hashtable Training2GymAssignment {
			get { return training2GymAssignment; }
			set { training2GymAssignment = value; }
		}
		
		private ArrayList styles;
		public ArrayList Styles {
			get { return styles; }
			set { styles = value; }
		}
		
		private Dictionary<int,int> training2GymAssignmentDict = new Dictionary<int,int>();
		private Dictionary<int,StyleData> stylesDict = new Dictionary<int,StyleData>();
		
		public int StylesCount
		{
			get {return styles.Count;}
		}
		
		/// <summary>
		/// Indexes the raw list by position. Building the dictionary here only prepares later
		/// lookups by id.
		/// </summary>
		public StyleData GetMartialArtStyleDataByIdx(int idx)
		{
			if (stylesDict.Count == 0)
			{
				SetStylesDictionary();
			}
			
			return (StyleData)styles[idx];
		}
		
		public StyleData GetMartialArtStyleDataFromDictionary(int idx)
		{
			if (stylesDict.Count == 0)
			{
				SetStylesDictionary();
			}
			
			// Keyed by StyleId, not by position; an id that is not present throws
			// KeyNotFoundException.
			return stylesDict[idx];
		}
		
		public void SetStylesDictionary()
		{
			stylesDict.Clear();
			for (int i=0; i<styles.Count; i++)
			{
				StyleData martialArtStyleData = (StyleData)styles[i];
				stylesDict.Add(martialArtStyleData.StyleId, martialArtStyleData);
			}
		}
		
		public int GetGymLevelForTraining(int trainingId)
		{
			if (training2GymAssignmentDict.Count == 0)
			{
				SetTraining2GymAssignmentDictionary();
			}
			
			// An unknown training id gives 0, because TryGetValue sets the out value to its
			// default on a miss.
			int gymLevel = 0;
			training2GymAssignmentDict.TryGetValue(trainingId,out gymLevel);
			return gymLevel;
		}
		
		public List<int> GetTrainingsForGym(int gymLevel)
		{
			if (training2GymAssignmentDict.Count == 0)
			{
				SetTraining2GymAssignmentDictionary();
			}
			
			List<int> trainingsIds = new List<int>();
			foreach(int trainingId in training2GymAssignmentDict.Keys)
			{
				int glevel = 0;
				training2GymAssignmentDict.TryGetValue(trainingId,out glevel);
				// Keeps every training whose level is at or below the given one. For example, the
				// entries {3:1, 7:2, 9:4} with gymLevel 2 give 3 and 7.
				if (glevel <= gymLevel)
				{
					trainingsIds.Add(trainingId);
				}
			}
			return trainingsIds;
		}
		
		public void SetTraining2GymAssignmentDictionary()
		{
			training2GymAssignmentDict.Clear();
			foreach (string key in Training2GymAssignment.Keys)
			{
				// Keys arrive as strings and values as objects, so both go through int.Parse; a
				// non-numeric entry throws FormatException.
				training2GymAssignmentDict.Add(int.Parse(key), int.Parse(Training2GymAssignment[key].ToString()));
			}
		}
	}
}
