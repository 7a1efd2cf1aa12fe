/*
 * Collects the fixed names the UI builds asset lookups from: Resources folder paths, sprite name
 * prefixes, localization key prefixes and the PlayerPrefs language keys. Callers join a path with
 * a prefix and an id, as Gina does for avatars and training icons. The single scene instance is
 * found by object name and cached, and GetPremiumCurrencyIconName picks the coin sprite from
 * Gina's merchandise setting.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour {
    public const string gymResourcesPath = "Graphics/Gyms/";
    public const string gymNamePrefix = "Gym_";
    public const string trainingIconNamePrefix = "Training_";
    public const string coachIconNamePrefix = "Coach_";
    public const string coachFaceIconNamePrefix = "CoachFace_";
    public const string styleIconNamePrefix = "Style_";
    public const string legalLeagueIconNamePrefix = "LegalLeague_";
    public const string illegalLeagueIconNamePrefix = "IllegalLeague_";
    public const string avatarIconNamePrefix = "Avatar_";
    public const string shopBigItemPrefix = "Item_";
	public const string leagueBigItemPrefix = "LeagueItem_";

    /// <summary>
    /// Paths relative to a Resources folder, meant for Resources.Load once a file name is appended,
    /// e.g. avatarResourcesPath plus Gina's avatar sprite name.
    /// </summary>
    public const string tutorialTeacherResourcesPath = "Graphics/Avatars/TutorialTeacher";
    public const string avatarResourcesPath = "Graphics/Avatars/";
    public const string weightClassResourcesPath = "Graphics/WeightClasses/";
    public const string SexSelectResourcesPath = "Graphics/SexSelect/";
    public const string coachResourcesPath = "Graphics/Coaches/";
    public const string styleResourcesPath = "Graphics/Styles/";
    public const string fightResultResourcesPath = "Graphics/FightResults/";
    public const string shopBigItemResourcesPath = "Graphics/Shop/";
    public const string otherResourcesPath = "Graphics/Other/";

	public const string fightAnimationResourcesPath = "Graphics/FightAnimation/Prefabs/";

    public const string styleDescriptionLockitPrefix = "STL_DESCRIPTION_";
    public const string trainerNameLockitPrefix = "TRAINER_NAME_";
    public const string trainingDescriptionLockitPrefix = "TRA_DESCRIPTION_";
    public const string trainingNameLockitPrefix = "TRA_NAME_";
    public const string statIconSuffix = "StatIcon";

    /// <summary>
    /// Key under which the chosen language is kept in PlayerPrefs, with the two codes below as its
    /// values.
    /// </summary>
    public const string playerPrefsLanguageKey = "Language";
    public const string playerPrefsEnglishLanguageKey = "ENG";
    public const string playerPrefsPolishLanguageKey = "PL";


    private static LocalizationManager instance = null;
    private static readonly object padlock = new object();
    public static LocalizationManager Instance {
        get {
            return GetInstance();
        }
    }
    /// <summary>
    /// Returns the same coin sprite names that Gina.SetMerchandise applies, so both stay consistent
    /// with OurMerchandise.
    /// </summary>
    public static string GetPremiumCurrencyIconName() {
        Gina gina = Gina.GetInstance();
        return gina.OurMerchandise == Gina.Merchandise.LorsaRen ? "premium_coin" : "premium_coin_no_M1";
    }
    /// <summary>
    /// Finds the object named "LocalizationManager" under a lock and caches its component; if no
    /// such object exists, GetComponent is called on null and throws.
    /// </summary>
    public static LocalizationManager GetInstance() {
        lock (padlock) {
            if (instance == null) {
                GameObject goLoc = GameObject.Find("LocalizationManager");
                instance = goLoc.GetComponent<LocalizationManager>();
            }
            return instance;
        }
    }
}
