/*
 * Holds the game's reference data: avatars, fighter templates, weight classes, martial art groups
 * and styles, coaches, leagues, gyms, item categories, shop items, daily rewards and messages, and
 * per-level experience costs. The raw ArrayLists come in through the property setters.
 * SetAllDictionaries must then run to build id-keyed dictionaries, the cumulative experience
 * thresholds that FighterData uses for levelling, and upper-cased lookups for daily messages and
 * localization text. Index getters read the raw lists, while the FromDictionary getters read the
 * built dictionaries and only find entries after that step.
 */
using UnityEngine;
using System;
using Sfs2X.Protocol.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace com.gardedex.mma.shared.data
{
    public class GameData : SerializableSFSType
    {
		#region enums
		public enum Language {PL, ENG, CHI}
		#endregion

		#region fields
        private ArrayList avatars;
        private ArrayList fighterTemplates;
        private ArrayList weightClasses; 
        private ArrayList martialArtGroups;
        private ArrayList martialArtStyles;
        private ArrayList coaches;
        private ArrayList legalLeagues;
        private ArrayList illegalLeagues;
        private ArrayList messageGroups;
		private ArrayList fighterLevels;
        private ArrayList dailyRewards;
        private ArrayList gyms;
		private ArrayList itemCategories;
		private ArrayList shopItems;
        private int maxFighterSlots;
        private int fightTimeCost;
        private GlobalVariablesData global;

        private Hashtable dailyMessages;

        private TrainingsCollection trainings;
        private StylesData stylesData;

        /// <summary>
        /// Upper-cased localization keys mapped to the first element of each
        /// Localization.dictionary value; SetLockitDictionary fills it and never clears it.
        /// </summary>
        public Dictionary<string, string> lockitAsDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Lookups keyed by each entry's own id, rebuilt from the matching ArrayList by the Set
        /// methods below; they stay empty until those run.
        /// </summary>
        private Dictionary<int, AvatarData> avatarsDict = new Dictionary<int, AvatarData>();
        private Dictionary<int, FighterTemplateData> fighterTemplatesDict = new Dictionary<int, FighterTemplateData>();
        private Dictionary<int, FighterWeightClassData> weightClassesDict = new Dictionary<int, FighterWeightClassData>();
        private Dictionary<int, MartialArtGroupData> martialArtGroupsDict = new Dictionary<int, MartialArtGroupData>();
        private Dictionary<int, MartialArtStyleData> martialArtStylesDict = new Dictionary<int, MartialArtStyleData>();
        private Dictionary<int, CoachData> coachesDict = new Dictionary<int, CoachData>();
        private Dictionary<int, LeagueData> legalLeaguesDict = new Dictionary<int, LeagueData>();
        private Dictionary<int, LeagueData> illegalLeaguesDict = new Dictionary<int, LeagueData>();

        /// <summary>
        /// Running experience totals: entry 0 is 0, and entry i is the sum of the first i
        /// fighterLevels costs.
        /// </summary>
        private List<int> totalExpLevels = new List<int>();
        private List<DailyRewardData> dailyRewardsList = new List<DailyRewardData>();

        private Dictionary<int, ItemCategoryData> itemCategoriesDict = new Dictionary<int, ItemCategoryData>();
        private Dictionary<string, string> dailyMessagesDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by position in shopItems, not by any item id.
        /// </summary>
        private Dictionary<int, MoneyItemData> shopItemsDictionary = new Dictionary<int, MoneyItemData>();
        #endregion


        #region constructor

        public GameData()
        {
        }

        #endregion

        #region getters and setters
        public ArrayList Avatars {
            get { return avatars; }
            set { avatars = value; }
        }

        /// <summary>
        /// Count and index members read the raw lists, so the matching setter must have run first.
        /// </summary>
        public int AvatarsCount {
            get { return avatars.Count; }
        }

        public AvatarData GetAvatarByIdx(int idx)
        {
            return (AvatarData)avatars[idx];
        }

        /// <summary>
        /// Looks up by avatar id, not list position; an unknown id throws KeyNotFoundException.
        /// </summary>
        public AvatarData GetAvatarFromDictionary(int idx) {
            return avatarsDict[idx];
        }

        /// <summary>
        /// Write-only: the list can be read only through the count, index and dictionary members.
        /// </summary>
        public ArrayList FighterTemplates {
            set { fighterTemplates = value; }
        }

        public ArrayList WeightClasses {
            set { weightClasses = value; }
        }

        public int FighterTemplatesCount {
            get { return fighterTemplates.Count; }
        }

        public FighterTemplateData GetFighterTemplateByIdx(int idx)
        {
            return (FighterTemplateData)fighterTemplates[idx];
        }

        public FighterTemplateData GetFighterTemplateFromDictionary(int idx) {
            return fighterTemplatesDict[idx];
        }

        public ArrayList MartialArtGroups {
            set { martialArtGroups = value; }
        }

        public int MartialArtGroupsCount {
            get { return martialArtGroups.Count; }
        }

        public MartialArtGroupData GetMartialArtGroupByIdx(int idx)
        {
            return (MartialArtGroupData)martialArtGroups[idx];
        }

        public MartialArtGroupData GetMartialArtGroupFromDictionary(int idx) {
            return martialArtGroupsDict[idx];
        }

        public ArrayList MartialArtStyles {
            set { martialArtStyles = value; }
        }

        public int MartialArtStylesCount {
            get { return martialArtStyles.Count; }
        }

        public MartialArtStyleData GetMartialArtStyleByIdx(int idx) {
            return (MartialArtStyleData)martialArtStyles[idx];
        }

        /// <summary>
        /// The only lookup here that checks the key first. An unknown style id shows an OK error
        /// screen through Gina and returns null, so callers must handle null.
        /// </summary>
        public MartialArtStyleData GetMartialArtStyleFromDictionary(int idx) {
            if (martialArtStylesDict.ContainsKey(idx))
            {
                return martialArtStylesDict[idx];
            }
            else
            {
                Gina.Instance.showError(string.Concat("Can't find style"
                    + " with id: ", idx.ToString(), " in Game Data"), ErrorScreenController.BUTTON_OK, null, null, null);
                return null;
            }
        }

        public ArrayList Coaches {
            set { coaches = value; }
        }

        public int CoachesCount {
            get { return coaches.Count; }
        }

        public CoachData GetCoachByIdx(int idx)
        {
            return (CoachData)coaches[idx];
        }

        public CoachData GetCoachFromDictionary(int idx) {
            return coachesDict[idx];
        }

        public ArrayList LegalLeagues {
            set { legalLeagues = value; }
        }

        public int LegalLeaguesCount {
            get { return legalLeagues.Count; }
        }

        public LeagueData GetLegalLeaugeByIdx(int idx) {
            return (LeagueData)legalLeagues[idx];
        }

        public LeagueData GetLegalLeagueFromDictionary(int idx) {
            return legalLeaguesDict[idx];
        }

        public ArrayList IllegalLeagues {
            set { illegalLeagues = value; }
        }

        public int IllegalLeaguesCount
        {
            get { return illegalLeagues.Count; }
        }

        public LeagueData GetIllegalLeagueByIdx(int idx) {
            return (LeagueData)illegalLeagues[idx];
        }

        public LeagueData GetIllegalLeagueFromDictionary(int idx) {
            return illegalLeaguesDict[idx];
        }

        public ArrayList MessageGroups {
            set { messageGroups = value; }
        }

        public int MessageGroupCount {
            get { return messageGroups.Count; }
        }

        public MessageGroupData GetMessageGroupByIdx(int idx)
        {
            return (MessageGroupData)messageGroups[idx];
        }

        public int MaxFighterSlots {
            get { return maxFighterSlots; }
            set { maxFighterSlots = value; }
        }

        public ArrayList FighterLevels
        {
            get { return fighterLevels; }
            set { fighterLevels = value; }
        }
        
        public Dictionary<string, string> DailyMessagesDictionary
        {
            get { return dailyMessagesDictionary; }
        }

        public Dictionary<int, MoneyItemData> ShopItemsDictionary {
            get { return shopItemsDictionary; }
        }

        /// <summary>
        /// Filled by SetTotalExpLevels and read by FighterData when it works out level gains.
        /// </summary>
        public List<int> TotalExpLevels {
            get { return totalExpLevels; }
        }

        public Dictionary<int, FighterWeightClassData> WeightClassesDictionary {
            get { return weightClassesDict; }
        }

        public ArrayList Gyms
        {
            set { gyms = value; }
        }

        public int GymsCount
        {
            get { return gyms.Count; }
        }

        public GymData GetGymByIdx(int idx) {
            return (GymData)gyms[idx];
        }

        public ArrayList ItemCategories
        {
            set { itemCategories = value; }
        }

        public int ItemCategoriesCount
        {
            get { return itemCategories.Count; }
        }

        public ItemCategoryData GetItemCategoryByIdx(int idx) {
            return (ItemCategoryData)itemCategories[idx];
        }

        public Hashtable DailyMessages {
            get { return dailyMessages; }
            set { dailyMessages = value; }
        }

        public ArrayList ShopItems {
            get { return shopItems; }
            set { shopItems = value; }
        }

        public ArrayList DailyRewards
        {
            get { return dailyRewards; }
            set { dailyRewards = value; }
        }

        /// <summary>
        /// Searches the list built by SetDailyRewardsList, so it finds nothing before that call;
        /// when no Id matches, it returns the default value instead of throwing.
        /// </summary>
        public DailyRewardData GetDailyRewardData(int statusId) {
            return dailyRewardsList.Find(x => x.Id == statusId);
        }

        public GlobalVariablesData Global
        {
            get { return global; }
            set { global = value; }
        }

        #endregion

        /// <summary>
        /// Dictionary.Add throws on a repeated AvatarId, so ids must be unique; the same holds for
        /// every id-keyed builder below.
        /// </summary>
        public void SetAvatarsDictionary() {
            avatarsDict.Clear();
            for (int i = 0; i < avatars.Count; i++) {
                AvatarData ad = (AvatarData)avatars[i];
                avatarsDict.Add(ad.AvatarId, ad);
            }
        }

        /// <summary>
        /// Keys are upper-cased and values turned into strings. The rebuild is skipped when
        /// DailyMessages is empty, so old entries survive an empty update; two keys that differ
        /// only in case make Add throw.
        /// </summary>
        public void SetDailyMessagesDictionary() {
            if (DailyMessages.Count > 0) {
                dailyMessagesDictionary.Clear();
                foreach (string key in DailyMessages.Keys) {
                    dailyMessagesDictionary.Add(key.ToString().ToUpper(), DailyMessages[key].ToString());
                }
            }
        }

        /// <summary>
        /// As with daily messages, an empty ShopItems leaves the previous dictionary in place.
        /// </summary>
        public void SetShopItemsDictionary() {
            if (ShopItems.Count > 0) {
                shopItemsDictionary.Clear();
                for (int i = 0; i < shopItems.Count; i++) {
                    MoneyItemData mid = (MoneyItemData)shopItems[i];
                    shopItemsDictionary.Add(i, mid);
                }
            }
        }

        public void SetCoachesDictionary() {
            coachesDict.Clear();
            for (int i = 0; i < coaches.Count; i++) {
                CoachData cd = (CoachData)coaches[i];
                coachesDict.Add(cd.CoachId, cd);
            }
        }

        public void SetMartialArtGroupsDictionary()
        {
            martialArtGroupsDict.Clear();
            for (int i = 0; i < martialArtGroups.Count; i++) {
                MartialArtGroupData maGroup = (MartialArtGroupData)martialArtGroups[i];
                martialArtGroupsDict.Add(maGroup.GroupId, maGroup);
            }
        }

        public void SetMartialArtStylesDictionary()
        {
            martialArtStylesDict.Clear();
            for (int i = 0; i < martialArtStyles.Count; i++) {
                MartialArtStyleData maStyle = (MartialArtStyleData)martialArtStyles[i];
                martialArtStylesDict.Add(maStyle.StyleId, maStyle);
            }
        }

        public void SetFighterTemplatesDictionary()
        {
            fighterTemplatesDict.Clear();
            for (int i = 0; i < fighterTemplates.Count; i++)
            {
                FighterTemplateData ft = (FighterTemplateData)fighterTemplates[i];
                fighterTemplatesDict.Add(ft.TemplateId, ft);
            }
        }

        public void SetFighterWeightClassesDictionary()
        {
            weightClassesDict.Clear();
            for (int i = 0; i < weightClasses.Count; i++)
            {
                FighterWeightClassData wc = (FighterWeightClassData)weightClasses[i];
                weightClassesDict.Add(wc.WeightClassId, wc);
            }
        }

        public void SetLegalLeaguesDictionary() {
            legalLeaguesDict.Clear();
            for (int i = 0; i < legalLeagues.Count; i++) {
                LeagueData ld = (LeagueData)legalLeagues[i];
                legalLeaguesDict.Add(ld.LeagueId, ld);
            }
        }

        public void SetIllegalLeaguesDictionary() {
            illegalLeaguesDict.Clear();
            for (int i = 0; i < illegalLeagues.Count; i++) {
                LeagueData ld = (LeagueData)illegalLeagues[i];
                illegalLeaguesDict.Add(ld.LeagueId, ld);
            }
        }

        public void SetItemCategoriesDictionary()
        {
            itemCategoriesDict.Clear();
            for (int i = 0; i < itemCategories.Count; i++)
            {
                ItemCategoryData icd = (ItemCategoryData)itemCategories[i];
                itemCategoriesDict.Add(icd.CategoryId, icd);
            }
        }

        /// <summary>
        /// Copies the raw rewards into a typed list so that GetDailyRewardData can use List.Find.
        /// </summary>
        public void SetDailyRewardsList()
        {
            dailyRewardsList.Clear();
            for(int i=0; i<dailyRewards.Count; i++)
            {
                DailyRewardData drd = (DailyRewardData)dailyRewards[i];
                dailyRewardsList.Add(drd);
            }
        }

        public TrainingsCollection Trainings
        {
            get { return trainings; }
            set { trainings = value; }
        }

        public StylesData Styles
        {
            get { return stylesData; }
            set { stylesData = value; }
        }

        /// <summary>
        /// Turns per-level costs into cumulative thresholds, unboxing each cost as int. Example:
        /// fighterLevels 100, 150, 200 gives 0, 100, 250, 450.
        /// </summary>
        private void SetTotalExpLevels() {
            totalExpLevels.Clear();
            int levelsExpSum = 0;
            // The leading 0 makes the first cost the second entry, so each later entry is the
            // total experience needed to reach that level.
            totalExpLevels.Add(0);
            for (int i = 0; i < fighterLevels.Count; i++) {
                levelsExpSum += (int)fighterLevels[i];
                totalExpLevels.Add(levelsExpSum);
            }
        }

        /// <summary>
        /// Rebuilds every derived lookup from the raw lists. All those lists and DailyMessages must
        /// be set, since each builder reads them without a null check. SetTotalExpLevels is called
        /// only here.
        /// </summary>
        public void SetAllDictionaries() {
            SetLockitDictionary();
            SetAvatarsDictionary();
            SetCoachesDictionary();
            SetMartialArtGroupsDictionary();
            SetMartialArtStylesDictionary();
            SetFighterTemplatesDictionary();
            SetFighterWeightClassesDictionary();
            SetLegalLeaguesDictionary();
            SetIllegalLeaguesDictionary();
            SetItemCategoriesDictionary();
            SetTotalExpLevels();
            SetDailyMessagesDictionary();
            SetShopItemsDictionary();
            SetDailyRewardsList();
        }

        /// <summary>
        /// Adds each Localization.dictionary key in upper case with the first element of its value.
        /// Keys already present are skipped rather than overwritten, and nothing is cleared, so
        /// repeated calls only add new keys and keep earlier text.
        /// </summary>
        public void SetLockitDictionary() {


            foreach (string key in Localization.dictionary.Keys) {

                if (!lockitAsDictionary.ContainsKey(key.ToString().ToUpper())) {

                        lockitAsDictionary.Add(key.ToString().ToUpper(), Localization.dictionary[key][0].ToString());
                }
            }
        }

    }
}
