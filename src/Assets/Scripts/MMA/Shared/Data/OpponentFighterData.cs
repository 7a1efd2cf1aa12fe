/*
 * Summarises a fighter offered as an opponent: ids for the fighter, owning player, avatar and
 * style, plus name, level, rank points in both league types, two ad prices and two averages.
 * MatchOpponentData returns these from its legal, illegal and duel lists.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class OpponentFighterData : SerializableSFSType {
		
		private int fighterId;
		private int playerId;
		private string name;
		private int level;
		private int avatarId;
		/// <summary>
		/// Legal and illegal rank points are separate values, matching the pairs kept in
		/// IdleFighterData.
		/// </summary>
		private int legalRankPoints;
		private int illegalRankPoints;
		/// <summary>
		/// The base and premium ad prices are independent ints, and nothing here chooses between
		/// them.
		/// </summary>
		private int baseAdPrice;
		private int premiumAdPrice;
		/// <summary>
		/// Both averages are stored as whole numbers.
		/// </summary>
		private int averageStandUp;
		private int averageOnTheGround;
		private int styleId;

		public OpponentFighterData()
		{
		}

		public int FighterId
		{
			get { return fighterId; }
			set { fighterId = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public int Level
		{
			get { return level; }
			set { level = value; }
		}
		public int AvatarId
		{
			get { return avatarId; }
			set { avatarId = value; }
		}
		public int LegalRankPoints
		{
			get { return legalRankPoints; }
			set { legalRankPoints = value; }
		}
		public int IllegalRankPoints
		{
			get { return illegalRankPoints; }
			set { illegalRankPoints = value; }
		}
		public int BaseAdPrice
		{
			get { return baseAdPrice; }
			set { baseAdPrice = value; }
		}
		public int PremiumAdPrice
		{
			get { return premiumAdPrice; }
			set { premiumAdPrice = value; }
		}
		public int PlayerId
		{
			get { return playerId; }
			set { playerId = value; }
		}
		public int AverageStandUp
		{
			get { return averageStandUp; }
			set { averageStandUp = value; }
		}
		public int AverageOnTheGround
		{
			get { return averageOnTheGround; }
			set { averageOnTheGround = value; }
		}
		public int StyleId
		{
			get { return styleId; }
			set { styleId = value; }
		}
	}
}
