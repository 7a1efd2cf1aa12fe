/*
 * Holds one fighter's full state as a SmartFoxServer serializable object: identity and league ids,
 * win/loss records, current and maximum energy, time and health, experience and level, temporary
 * bonuses and booster timers. Its methods update an existing instance in place.
 * CopyValuesFrom(FighterData) overwrites almost every field. CopyValuesFrom(IdleFighterData)
 * merges a smaller update and works out level gains locally from the experience thresholds in
 * GameData. GetBaseAttribsAfterLevelPoints and Update patch only the stat values, and
 * SetTrainingsList mirrors the trainings list into the public trainingsArray.
 */
using Sfs2X.Protocol.Serialization;
using System.Collections;

namespace com.gardedex.mma.shared.data
{
    public class FighterData : SerializableSFSType
    {
        #region enums

        /// <summary>
        /// Nine attribute names, numbered from STRENGTH = 0 through GRAPPLING = 8 in declaration
        /// order.
        /// </summary>
        public enum Attribute
        {
            STRENGTH, DEXTERITY, CONSTITUTION, SPEED,
            STANDUPATTACK, STANDUPDEFENCE, ONTHEGROUNDATTACK, ONTHEGROUNDDEFENCE,
            GRAPPLING
        }

        #endregion

        #region fields

        /// <summary>
        /// Public list that SetTrainingsList fills from trainings; nothing in this class creates
        /// it, so it must be assigned before that call.
        /// </summary>
        public ArrayList trainingsArray;

        private BaseAttribsHandlerData attribs;
        private FighterWinLossRecordData legalWinLossRecord;
        private FighterWinLossRecordData illegalWinLossRecord;
        private int fighterId;
        private int styleId;
        private int avatarId;
        private int coachId;
        private int templateId;
        private int weightClassId;
        private string name;
        private int legalLeagueId;
        private int illegalLeagueId;

        private float energy;
        private float time;
        private float health;
        /// <summary>
        /// Temporary bonus amounts that are counted inside maxEnergy and maxTime;
        /// CopyValuesFrom(IdleFighterData) subtracts them back out when their timers reach zero.
        /// </summary>
        private int tempEnergy = 0;
        private int tempTime = 0;

        private float maxEnergy;
        private float maxTime;
        private float maxHealth;
        private int legalRankPoints;
        private int illegalRankPoints;
        private int exp;
        private int level;
        private int levelPoints;
        private int baseAdPrice;
        private int premiumAdPrice;
        /// <summary>
        /// Integer flag that GetAllowIllegal turns into a bool.
        /// </summary>
        private int allowIllegal;
        private ArrayList trainings;
        private ArrayList trainers;

        /// <summary>
        /// Remaining times for boosters and temporary bonuses; a temp timer of 0 arriving in
        /// CopyValuesFrom(IdleFighterData) is what ends a temporary bonus.
        /// </summary>
        private long healthBoosterTimeLeft;
        private long energyBoosterTimeLeft;
        private long timeBoosterTimeLeft;
        private long tempEnergyTimeLeft;
        private long tempTimeTimeLeft;

        #endregion


        #region constructor

        public FighterData()
        {
        }

        #endregion

        #region public functions

        /// <summary>
        /// Overwrites current energy, time and health with whole numbers widened to float; maximums
        /// and temporary bonuses stay as they are.
        /// </summary>
        public void Update(int energy, int time, int health)
        {
            Energy = energy;
            Time = time;
            Health = health;
        }
        #endregion

        #region getters and setters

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

        public int StyleId {
            get { return styleId; }
            set { styleId = value; }
        }

        public int AvatarId {
            get { return avatarId; }
            set { avatarId = value; }
        }

        public int CoachId
        {
            get { return coachId; }
            set { coachId = value; }
        }

        public int TemplateId {
            get { return templateId; }
            set { templateId = value; }
        }

        public int WeightClassId {
            get { return weightClassId; }
            set { weightClassId = value; }
        }

        public int LegalLeagueId {
            get { return legalLeagueId; }
            set { legalLeagueId = value; }
        }

        public int IllegalLeagueId {
            get { return illegalLeagueId; }
            set { illegalLeagueId = value; }
        }

        public int LegalRankPoints {
            get { return legalRankPoints; }
            set { legalRankPoints = value; }
        }

        public int IllegalRankPoints
        {
            get { return illegalRankPoints; }
            set { illegalRankPoints = value; }
        }

        public int Exp
        {
            get { return exp; }
            set { exp = value; }
        }

        public int Level {
            get { return level; }
            set { level = value; }
        }

        public int LevelPoints {
            get { return levelPoints; }
            set { levelPoints = value; }
        }

        public int BaseAdPrice {
            get { return baseAdPrice; }
            set { baseAdPrice = value; }
        }

        public int PremiumAdPrice
        {
            get { return premiumAdPrice; }
            set { premiumAdPrice = value; }
        }

        public int AllowIllegal
        {
            get { return allowIllegal; }
            set { allowIllegal = value; }
        }

        public float Energy {
            get { return energy; }
            set { energy = value; }
        }

        public float Time {
            get { return time; }
            set { time = value; }
        }

        public float Health {
            get { return health; }
            set { health = value; }
        }

        public int TempEnergy
        {
            get { return tempEnergy; }
            set { tempEnergy = value; }
        }

        public int TempTime
        {
            get { return tempTime; }
            set { tempTime = value; }
        }

        public float MaxEnergy {
            get { return maxEnergy; } set { maxEnergy = value; }
        }

        public float MaxTime {
            get { return maxTime; }
            set { maxTime = value; }
        }

        public float MaxHealth {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        public BaseAttribsHandlerData Attribs {
            get { return attribs; }
            set { attribs = value; }
        }

        public FighterWinLossRecordData LegalWinLossRecord {
            get { return legalWinLossRecord; }
            set { legalWinLossRecord = value; }
        }

        public FighterWinLossRecordData IllegalWinLossRecord {
            get { return illegalWinLossRecord; }
            set { illegalWinLossRecord = value; }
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

        /// <summary>
        /// True only when allowIllegal is exactly 1; 0, 2 or a negative value all read as false.
        /// </summary>
        public bool GetAllowIllegal()
        {
            return allowIllegal == 1;
        }

        public ArrayList Trainings
        {
            get { return trainings; }
            set { trainings = value; }
        }

        public ArrayList Trainers
        {
            get { return trainers; }
            set { trainers = value; }
        }

        #endregion

        #region data functions

        /// <summary>
        /// Reads trainings directly, so Trainings must have been set before this is used.
        /// </summary>
        public int TrainingsCount
        {
            get { return trainings.Count; }
        }

        #endregion

        /// <summary>
        /// Takes the maximum and current energy, time and health plus levelPoints from another
        /// instance, and leaves identity, experience, level and records untouched.
        /// </summary>
        public void GetBaseAttribsAfterLevelPoints(FighterData newFighter)
        {
            maxHealth = newFighter.maxHealth;
            maxTime = newFighter.maxTime;
            maxEnergy = newFighter.maxEnergy;
            health = newFighter.health;
            time = newFighter.time;
            energy = newFighter.energy;
            levelPoints = newFighter.levelPoints;
        }

        /// <summary>
        /// Overwrites this instance with another fighter's values field by field. Trainings,
        /// trainers and trainingsArray are not copied. Each win/loss record is replaced only when
        /// the source has one, so a null in the source keeps the current record.
        /// </summary>
        public void CopyValuesFrom(FighterData fd)
        {
            // Unlike the records, attribs is taken even when the source's value is null.
            attribs = fd.Attribs;
            fighterId = fd.fighterId;
            styleId = fd.styleId;
            avatarId = fd.avatarId;
            coachId = fd.coachId;
            templateId = fd.templateId;
            weightClassId = fd.weightClassId;
            name = fd.name;
            legalLeagueId = fd.legalLeagueId;
            illegalLeagueId = fd.illegalLeagueId;
            if(fd.legalWinLossRecord != null)
                legalWinLossRecord = fd.legalWinLossRecord;
            if(fd.illegalWinLossRecord != null)
                illegalWinLossRecord = fd.illegalWinLossRecord;
            energy = fd.energy;
            time = fd.time;
            health = fd.health;
            tempEnergy = fd.TempEnergy;
            tempTime = fd.TempTime;
            maxEnergy = fd.maxEnergy;
            maxTime = fd.maxTime;
            maxHealth = fd.maxHealth;
            legalRankPoints = fd.legalRankPoints;
            illegalRankPoints = fd.IllegalRankPoints;
            exp = fd.exp;
            level = fd.level;
            levelPoints = fd.levelPoints;
            baseAdPrice = fd.baseAdPrice;
            premiumAdPrice = fd.premiumAdPrice;
            allowIllegal = fd.allowIllegal;

            healthBoosterTimeLeft = fd.healthBoosterTimeLeft;
            energyBoosterTimeLeft = fd.energyBoosterTimeLeft;
            timeBoosterTimeLeft = fd.timeBoosterTimeLeft;
            tempEnergyTimeLeft = fd.TempEnergyTimeLeft;
            tempTimeTimeLeft = fd.TempTimeTimeLeft;
        }

        /// <summary>
        /// Merges an idle-fighter update. Ids, rank points, current stats and booster timers come
        /// straight from the update. Temporary bonuses expire here. Level and level points are
        /// derived from the change in experience rather than read from fd.
        /// </summary>
        public void CopyValuesFrom(IdleFighterData fd)
        {
            fighterId = fd.FighterId;
            legalLeagueId = fd.LegalLeagueId;
            illegalLeagueId = fd.IllegalLeagueId; 
            legalRankPoints = fd.LegalRankPoints;
            illegalRankPoints = fd.IllegalRankPoints;
            if(fd.LegalWinLossRecord!=null)
                legalWinLossRecord = fd.LegalWinLossRecord;
            if(fd.IllegalWinLossRecord !=null)
                illegalWinLossRecord = fd.IllegalWinLossRecord;
            energy = fd.Energy;
            time = fd.Time;
            health = fd.Health;
            // A temporary energy bonus ends when the update reports no time left for it: the bonus
            // comes back out of maxEnergy and is cleared. Example: maxEnergy 120 with tempEnergy
            // 20 and TempEnergyTimeLeft 0 becomes maxEnergy 100 and tempEnergy 0.
            if(tempEnergy > 0 && fd.TempEnergyTimeLeft == 0){
                maxEnergy -= tempEnergy;
                tempEnergy = 0;
            }
            // Same expiry rule for the temporary time bonus.
            if(tempTime > 0 && fd.TempTimeTimeLeft == 0){
                maxTime -= tempTime;
                tempTime = 0;
            }
            // Counts each cumulative threshold in TotalExpLevels that the old exp was below and
            // the new exp reaches, adding one level and 5 level points for each. The list is built
            // as running sums, so the loop stops at the first threshold the new exp has not
            // reached. Example: thresholds 0, 100, 250, 450 with exp 90 and fd.Exp 260 pass 100
            // and 250, giving two levels and 10 points, then stop at 450.
            if (exp != fd.Exp)
            {
                Gina gina = Gina.Instance;
                for (int i = 0; i < gina.GameData.TotalExpLevels.Count; i++)
                {
                    // A lower fd.Exp can never satisfy this test, so losing experience overwrites
                    // exp without changing level.
                    if (exp < gina.GameData.TotalExpLevels[i] && fd.Exp >= gina.GameData.TotalExpLevels[i])
                    {
                        level++;
                        levelPoints += 5;
                    }
                    else if (fd.Exp < gina.GameData.TotalExpLevels[i])
                    {
                        break;
                    }
                }
                // exp is written only after the loop, because the loop compares against the old
                // value.
                exp = fd.Exp;
            }
            // The update carries one ad price, which goes to baseAdPrice; premiumAdPrice keeps its
            // value.
            baseAdPrice = fd.AdPrice;

            healthBoosterTimeLeft = fd.HealthBoosterTimeLeft;
            energyBoosterTimeLeft = fd.EnergyBoosterTimeLeft;
            timeBoosterTimeLeft = fd.TimeBoosterTimeLeft;
            tempEnergyTimeLeft = fd.TempEnergyTimeLeft;
            tempTimeTimeLeft = fd.TempTimeTimeLeft;
        }
        /// <summary>
        /// Rebuilds trainingsArray as a copy of trainings and unboxes each element as int, so
        /// trainings must hold boxed ints or the cast throws.
        /// </summary>
        public void SetTrainingsList()
        {
            trainingsArray.Clear();
            for(int i = 0; i<trainings.Count; i++){
                int index = (int)trainings[i];
                trainingsArray.Add(index);
            }
        }
    }
}
