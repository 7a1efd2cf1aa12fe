/*
 * Condenses a FightData into fighter A's outcome: the attacker id, damage taken, the result code,
 * and the experience, rank points and cash gained. The copying constructor derives each value from
 * the full fight. The empty constructor lets deserialization fill the fields directly.
 */
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class FakeFightData : SerializableSFSType
    {
        private int attackerId;
        private int dmgReceived;
        private int result;
        private int expGained;
        private int rankGained;
        private int cashGained;

        /**
         * Paramterless constructor is needed for automatizetic deserialization to work.
         * */
        public FakeFightData()
        {
        }

        public FakeFightData(FightData realFight)
        {
            attackerId = realFight.FighterA.FighterId;
            // Gains are end minus begin on side A, e.g. EndExpA 1200 and BeginExpA 1000 give 200;
            // a drop gives a negative value.
            expGained = realFight.EndExpA - realFight.BeginExpA;
            // Any WinnerId other than A's id, including one that matches neither fighter, gives
            // the loser prize.
            cashGained = realFight.WinnerId == attackerId ? realFight.WinnerCashPrize : realFight.LoserCashPrize;
            rankGained = realFight.EndRankPointsA - realFight.BeginRankPointsA;
            result = realFight.Result;
            // The damage A received is what B dealt, read through CountTotalDamage, so realFight's
            // rounds must already be set. The int cast truncates toward zero, e.g. 37.9 becomes
            // 37.
            dmgReceived = (int) realFight.CountTotalDamage(realFight.FighterB.FighterId);
        }

        public int AttackerId
        {
            get { return attackerId; }
            set { attackerId = value; }
        }

        public int DmgReceived
        {
            get { return dmgReceived; }
            set { dmgReceived = value; }
        }

        public int ExpGained
        {
            get { return expGained; }
            set { expGained = value; }
        }

        public int CashGained
        {
            get { return cashGained; }
            set { cashGained = value; }
        }

        public int RankGained
        {
            get { return rankGained; }
            set { rankGained = value; }
        }

        public int Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
