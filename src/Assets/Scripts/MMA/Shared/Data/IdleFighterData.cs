/*
 * Per-fighter idle state: current energy, time and health values, remaining times for several
 * boosters and temporary boosts, experience, an ad price, and league membership, rank points and
 * win/loss records kept separately for the legal and illegal leagues. IdleData indexes these
 * records by FighterId, so that id has to be unique within one idle payload.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class IdleFighterData : SerializableSFSType {
		
		/// <summary>
		/// The three gauges are floats and stay at zero until set.
		/// </summary>
		private float energy = 0.0f;
		private float time = 0.0f;
		private float health = 0.0f;
		
		/// <summary>
		/// The five remaining-time values are longs that start at zero; nothing here interprets
		/// them or counts them down.
		/// </summary>
		private long healthBoosterTimeLeft = 0;
		private long energyBoosterTimeLeft = 0;
		private long timeBoosterTimeLeft = 0;
		private long tempEnergyTimeLeft = 0;
		private long tempTimeTimeLeft = 0;
		
		private int exp = 0;
		
		private int fighterId = 0;
		private int adPrice = 0;
		
		/// <summary>
		/// The backing fields are spelled legalLeaugeId and illegalLeaugeId, while the properties
		/// are LegalLeagueId and IllegalLeagueId.
		/// </summary>
		private int legalLeaugeId = 0;
		private int illegalLeaugeId = 0;
		
		private int legalRankPoints = 0;
		private int illegalRankPoints = 0;
		/// <summary>
		/// Both records are null until assigned.
		/// </summary>
		private FighterWinLossRecordData legalWinLossRecord;
		private FighterWinLossRecordData illegalWinLossRecord;
		

		public IdleFighterData()
		{
		}

		public float Energy
		{
			get { return energy; }
			set { energy = value; }
		}
		public float Time
		{
			get { return time; }
			set { time = value; }
		}
		public float Health
		{
			get { return health; }
			set { health = value; }
		}

		public long HealthBoosterTimeLeft
		{
			get { return healthBoosterTimeLeft; }
			set { healthBoosterTimeLeft = value; }
		}

		public long EnergyBoosterTimeLeft
		{
			get { return energyBoosterTimeLeft; }
			set { energyBoosterTimeLeft = value; }
		}

		public long TimeBoosterTimeLeft
		{
			get { return timeBoosterTimeLeft; }
			set { timeBoosterTimeLeft = value; }
		}

		public long TempEnergyTimeLeft
		{
			get { return tempEnergyTimeLeft; }
			set { tempEnergyTimeLeft = value; }
		}

		public long TempTimeTimeLeft
		{
			get { return tempTimeTimeLeft; }
			set { tempTimeTimeLeft = value; }
		}
		public int Exp
		{
			get { return exp; }
			set { exp = value; }
		}
		public int FighterId
		{
			get { return fighterId; }
			set { fighterId = value; }
		}
		public int AdPrice
		{
			get { return adPrice; }
			set { adPrice = value; }
		}
		/// <summary>
		/// The legal and illegal values form independent pairs, and nothing here keeps them in
		/// step.
		/// </summary>
		public int LegalLeagueId
		{
			get { return legalLeaugeId; }
			set { legalLeaugeId = value; }
		}
		public int LegalRankPoints
		{
			get { return legalRankPoints; }
			set { legalRankPoints = value; }
		}
		public int IllegalLeagueId
		{
			get { return illegalLeaugeId; }
			set { illegalLeaugeId = value; }
		}
		public int IllegalRankPoints
		{
			get { return illegalRankPoints; }
			set { illegalRankPoints = value; }
		}
		public FighterWinLossRecordData LegalWinLossRecord
		{
			get { return legalWinLossRecord; }
			set { legalWinLossRecord = value; }
		}
		public FighterWinLossRecordData IllegalWinLossRecord
		{
			get { return illegalWinLossRecord; }
			set { illegalWinLossRecord = value; }
		}
	}
}
