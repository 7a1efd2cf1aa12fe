/*
 * Chooses between SD and HD sprite atlases from the screen width and keeps that choice in step as
 * the screen is resized. Each reference atlas is pointed at a Resources asset named after it with
 * the resolution appended. The league logo atlas is pointed at the one matching Gina's
 * merchandise, and static icon sizes on the training views are set for the chosen resolution. Init
 * must be called to subscribe to resize events and make the first choice.
 */
using UnityEngine;

using com.gardedex.mma.shared.network.handlers;

public class AtlasManager : MonoBehaviour 
{
    public enum Resolution {SD, HD}

    public const float TrainingHexIconSizeMultiplierSD = 0.33f;
    public const float TrainingHexIconSizeMultiplierHD = 0.33f;

    public const float TrainingActiveFieldIconSizeMultiplierSD = 1f;
    public const float TrainingActiveFieldIconSizeMultiplierHD = 1f;

    public const float TrainingSummaryIconSizeMultiplierSD = 0.2f;
    public const float TrainingSummaryIconSizeMultiplierHD = 0.2f;

    public const float TrainingInfoIconSizeMultiplierSD = 0.3f;
    public const float TrainingInfoIconSizeMultiplierHD = 0.3f;

    public const string hpIconName = "health_icon";
    public const string timeIconName = "time_icon";
    public const string energyIconName = "power_icon";

    [SerializeField]
    private UIAtlas[] referenceAtlases;

    [Header("League Logo Atlas Setting ")]
    [SerializeField]
    private UIAtlas _ReferenceLeagueAtlas;
    [SerializeField]
    private UIAtlas _LorsaRenLeagueAtlas;
    [SerializeField]
    private UIAtlas _BRALANORLeagueAtlas;

    private AtlasManager.Resolution _currentAtlasResolution;

    /// <summary>
    /// A width above 1024 pixels picks HD; a width of 1024 or less picks SD.
    /// </summary>
    public void Init()
    {
        UICamera.onScreenResize += OnScreenResize;

        if (Screen.width > 1024)
        {
            LoadAtlas(Resolution.HD);
        }
        else
        {
            LoadAtlas(Resolution.SD);
        }
    }

    /// <summary>
    /// For a reference atlas named Main at HD, this loads Main_HD from Resources. If that asset is
    /// missing, the atlas keeps its current replacement.
    /// </summary>
    private void LoadAtlas(AtlasManager.Resolution resolution)
    {
        foreach (UIAtlas ra in referenceAtlases)
        {
            string atlasName = ra.name;

            atlasName += "_" + resolution.ToString();

            UIAtlas atlas = (UIAtlas)Resources.Load(atlasName, typeof(UIAtlas));

            if (atlas != null)
            {
                 ra.replacement = atlas;
            }
        }

        _currentAtlasResolution = resolution;

        LoadLeagueAtlas(Gina.GetInstance().OurMerchandise);

        ResizeIcons();
    }

    /// <summary>
    /// Merchandise values other than the two handled here leave the league atlas replacement
    /// unchanged.
    /// </summary>
    public void LoadLeagueAtlas(Gina.Merchandise merchandise)
    {
        
        if (merchandise == Gina.Merchandise.LorsaRen)
        {
            _ReferenceLeagueAtlas.replacement = _LorsaRenLeagueAtlas;
        }
        else if (merchandise == Gina.Merchandise.MelreTix)
        {
            _ReferenceLeagueAtlas.replacement = _BRALANORLeagueAtlas;
        }
            
    }

    /// <summary>
    /// Copies the multipliers for the current resolution into the static iconSize fields that the
    /// training views read.
    /// </summary>
    private void ResizeIcons()
    {
        if (_currentAtlasResolution == Resolution.HD)
        {
            TrainingHex.iconSize = TrainingHexIconSizeMultiplierHD;
            ActiveTrainingField.iconSize = TrainingActiveFieldIconSizeMultiplierHD;
			TrainingSummaryScreenView.iconSize = TrainingSummaryIconSizeMultiplierHD;
			TrainingInfoPopupView.iconSize = TrainingInfoIconSizeMultiplierHD;
        }
        else
        {
            TrainingHex.iconSize = TrainingHexIconSizeMultiplierSD;
            ActiveTrainingField.iconSize = TrainingActiveFieldIconSizeMultiplierSD;
			TrainingSummaryScreenView.iconSize = TrainingSummaryIconSizeMultiplierHD;
			TrainingInfoPopupView.iconSize = TrainingInfoIconSizeMultiplierHD;
        }
    }

    /// <summary>
    /// Reloads only when the width crosses the 1024 threshold into the other resolution, so
    /// repeated resizes within one band do no work.
    /// </summary>
    public void OnScreenResize() 
    {
        if (Screen.width > 1024)
        {
            if (_currentAtlasResolution != Resolution.HD)
            {
                LoadAtlas(Resolution.HD);
            }
        }
        else if (_currentAtlasResolution != Resolution.SD)
        {
            LoadAtlas(Resolution.SD);
        }
    }

}
