/*
 * Carries one full fight between two fighters. It holds both FighterData records and the winner
 * id. For each side it keeps the starting health, plus rank points, experience, level and league
 * id before and after the fight. It also holds the ad prices at the start, both cash prizes, the
 * league and result codes, and the rounds. Rounds can only be assigned as a whole and are then
 * read one at a time by index. CountTotalDamage walks every hit of every round to total what one
 * fighter dealt. The side A and side B fields are independent; FakeFightData, for example, reads
 * side A's values and the damage B dealt.
 */
using System.Collections;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class FightData : SerializableSFSType
    {
        /// <summary>
        /// Values start at 0 in declaration order. Result is kept as a plain int and this class
        /// never converts it to this enum.
        /// </summary>
        public enum FightResult
        {
            KO,
            TKO,
            SUBMISSION,
            DECISSION,
            DRAW
        };

        /// <summary>
        /// Values start at 0 in declaration order; FightType casts the stored league int to this
        /// type.
        /// </summary>
        public enum FightLeague
        {
            LEGAL,
            UNDERGROUND,
            DUEL
        }

        private int fightId;
        private FighterData fighterA;
        private FighterData fighterB;
        private int winnerId;
        private float beginHealthA;
        private int beginRankPointsA;
        private int beginExpA;
        private int beginLevelA;
        private int beginLeagueIdA;
        private int endRankPointsA;
        private int endExpA;
        private int endLevelA;
        private int endLeagueIdA;
        private float beginHealthB;
        private int beginRankPointsB;
        private int beginExpB;
        private int beginLevelB;
        private int beginLeagueIdB;
        private int endRankPointsB;
        private int endExpB;
        private int endLevelB;
        private int endLeagueIdB;
        private int league;
        private int result;
        private int beginAdPriceA;
        private int beginAdPriceB;
        /// <summary>
        /// Both prizes are stored whatever the outcome; readers such as FakeFightData decide which
        /// one applies by comparing against WinnerId.
        /// </summary>
        private int winnerCashPrize;
        private int loserCashPrize;
        private bool baseCashFight;

        /// <summary>
        /// Untyped list whose elements are cast to RoundData when read. It stays null until Rounds
        /// is assigned, and until then RoundsCount, GetRoundByIdx and CountTotalDamage throw.
        /// </summary>
        private ArrayList rounds;

        /**
         * Paramterless constructor is needed for automatizetic deserialization to work.
         * */

        public FightData()
        {
        }

        public int FightId
        {
            get { return fightId; }
            set { fightId = value; }
        }

        public FighterData FighterA
        {
            get { return fighterA; }
            set { fighterA =value; }
        }

        public FighterData FighterB
        {
            get { return fighterB; }
            set { fighterB = value; }
        }

        public int WinnerId
        {
            get { return winnerId; }
            set { winnerId = value; }
        }

        public float BeginHealthA
        {
            get { return beginHealthA; }
            set { beginHealthA = value; }
        }

        public int BeginRankPointsA
        {
            get { return beginRankPointsA; }
            set { beginRankPointsA = value; }
        }

        public int BeginExpA
        {
            get { return beginExpA; }
            set { beginExpA = value; }
        }

        public int BeginLevelA
        {
            get { return beginLevelA; }
            set { beginLevelA = value; }
        }

        public int BeginLeagueIdA
        {
            get { return beginLeagueIdA; }
            set { beginLeagueIdA = value; }
        }

        public int EndRankPointsA
        {
            get { return endRankPointsA; }
            set { endRankPointsA = value; }
        }

        public int EndExpA
        {
            get { return endExpA; }
            set { endExpA = value; }
        }

        public int EndLevelA
        {
            get { return endLevelA; }
            set { endLevelA = value; }
        }

        public int EndLeagueIdA
        {
            get { return endLeagueIdA; }
            set { endLeagueIdA = value; }
        }

        public float BeginHealthB
        {
            get { return beginHealthB; }
            set { beginHealthB = value; }
        }

        public int BeginRankPointsB
        {
            get { return beginRankPointsB; }
            set { beginRankPointsB = value; }
        }

        public int BeginExpB
        {
            get { return beginExpB; }
            set { beginExpB = value; }
        }

        public int BeginLevelB
        {
            get { return beginLevelB; }
            set { beginLevelB = value; }
        }

        public int BeginLeagueIdB
        {
            get { return beginLeagueIdB; }
            set { beginLeagueIdB = value; }
        }

        public int EndRankPointsB
        {
            get { return endRankPointsB; }
            set { endRankPointsB = value; }
        }

        public int EndExpB
        {
            get { return endExpB; }
            set { endExpB = value; }
        }

        public int EndLevelB
        {
            get { return endLevelB; }
            set { endLevelB = value; }
        }

        public int EndLeagueIdB
        {
            get { return endLeagueIdB; }
            set { endLeagueIdB = value; }
        }

        public int League
        {
            get { return league; }
            set { league = value; }
        }

        /// <summary>
        /// A plain cast with no range check: league 1 gives UNDERGROUND, while 7 gives an unnamed
        /// FightLeague value rather than an error.
        /// </summary>
        public FightLeague FightType { get { return (FightLeague) league; } }

        public int Result
        {
            get { return result; }
            set { result = value; }
        }

        public int BeginAdPriceA
        {
            get { return beginAdPriceA; }
            set { beginAdPriceA = value; }
        }

        public int BeginAdPriceB
        {
            get { return beginAdPriceB; }
            set {beginAdPriceB = value;}
        }

        public int WinnerCashPrize
        {
            get { return winnerCashPrize; }
            set { winnerCashPrize = value; }
        }

        public int LoserCashPrize
        {
            get { return loserCashPrize; }
            set { loserCashPrize = value; }
        }

        public bool BaseCashFight
        {
            get { return baseCashFight; }
            set { baseCashFight = value; }
        }

        /// <summary>
        /// Write-only; the rounds are read back one at a time through GetRoundByIdx and
        /// RoundsCount.
        /// </summary>
        public ArrayList Rounds
        {
            set { rounds = value; }
        }

        /// <summary>
        /// An index outside 0 to RoundsCount - 1 throws ArgumentOutOfRangeException, and an element
        /// that is not RoundData fails the cast.
        /// </summary>
        public RoundData GetRoundByIdx(int idx)
        {
            return (RoundData) rounds[idx];
        }

        public int RoundsCount
        {
            get { return rounds.Count; }
        }

        /// <summary>
        /// Adds up the Damage of every hit whose AttackerId equals fighterId, so the total is the
        /// damage that fighter dealt, not the damage it took. For example, hits of 10, 5.5 and 3 by
        /// that id across two rounds give 18.5. An unknown id, or rounds with no hits, give 0.
        /// </summary>
        public float CountTotalDamage(int fighterId)
        {
            float totalDmg = 0.0f;
            for (int i = 0; i < rounds.Count; i++)
            {
                RoundData roundData = GetRoundByIdx(i);
                for (int j = 0; j < roundData.HitsCount; j++)
                {
                    HitData hitData = roundData.GetHitByIdx(j);
                    if (hitData.AttackerId == fighterId)
                    {
                        totalDmg += hitData.Damage;
                    }
                }
            }
            return totalDmg;
        }
    }
}
