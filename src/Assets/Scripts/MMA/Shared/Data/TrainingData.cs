/*
 * Describes a training: its attribute gains and its time and energy costs, as carried by the SFS
 * serializer. AddTraining adds another training into this one in place. ClearTraining zeroes the
 * totals so the object can be reused as an accumulator. The + operator builds a new combined
 * training without changing either operand. Only attributes, time and energy are combined; the
 * ids, name and fighter level are left alone.
 */
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class TrainingData : SerializableSFSType
	{
		public TrainingData()
		{
			// Created up front so that AddTraining can add into attribs on a fresh instance.
			attribs = new BaseAttribsHandlerData();
		}

		private int trainingId;
		public int TrainingId {
			get {return trainingId;}
			set {trainingId = value;}
		}
		
		private int trainingComboId;
		public int TrainingComboId {
			get {return trainingComboId;}
			set { trainingComboId = value; }
		}
		
		private string name;
		public string Name {
			get {return name;}
			set {name = value;}
		}
		
		private float timeCost;
		public float TimeCost
		{
			get {return timeCost;}
			set {timeCost = value;}
		}
		
		private float energyCost;
		public float EnergyCost
		{
			get {return energyCost;}
			set {energyCost = value;}
		}
		
		private int fighterLevel;
		public int FighterLevel
		{
			get {return fighterLevel;}
			set {fighterLevel = value;}
		}
		
		private BaseAttribsHandlerData attribs;
		public BaseAttribsHandlerData Attribs
		{
			get {return attribs;}
			set {attribs = value;}
		}
		
		public void AddTraining(TrainingData newTraining)
		{
			// Reads the other training's attribs directly, so both that object and this attribs
			// must be non-null.
			attribs.Strength += newTraining.attribs.Strength;
			attribs.Dexterity += newTraining.attribs.Dexterity;
			attribs.Constitution += newTraining.attribs.Constitution;
			attribs.Speed += newTraining.attribs.Speed;
			
			attribs.OnTheGroundAttack += newTraining.attribs.OnTheGroundAttack;
			attribs.OnTheGroundDefence += newTraining.attribs.OnTheGroundDefence;
			attribs.StandUpAttack += newTraining.attribs.StandUpAttack;
			attribs.StandUpDefence += newTraining.attribs.StandUpDefence;
			attribs.Grappling += newTraining.attribs.Grappling;
			
			// Costs simply add up; for example, time costs of 1.5 and 2 give 3.5.
			timeCost = timeCost + newTraining.TimeCost;
			energyCost = energyCost + newTraining.EnergyCost;
		}
		
		public void ClearTraining()
		{
			if (attribs != null)
			{
				attribs.Strength = 0;
				attribs.Dexterity = 0;
				attribs.Constitution = 0;
				attribs.Speed = 0;
				
				attribs.OnTheGroundAttack = 0;
				attribs.OnTheGroundDefence = 0;
				attribs.StandUpAttack = 0;
				attribs.StandUpDefence = 0;
				attribs.Grappling = 0;
			}
			else
			{
				// Reached only when attribs was set to null through the property. A new object
				// replaces it instead of fields being zeroed.
				attribs = new BaseAttribsHandlerData();
			}
			
			timeCost = 0;
			energyCost = 0;
		}
		
		public static TrainingData operator + (TrainingData a, TrainingData b)
		{
			TrainingData trainingData = new TrainingData();
			
			// Relies on BaseAttribsHandlerData's own + operator for the attribute sum.
			trainingData.attribs          = a.attribs + b.attribs;
			trainingData.timeCost         = a.timeCost + b.timeCost;
			trainingData.energyCost       = a.energyCost + b.energyCost;
			
			return trainingData;
		}
	}
}
