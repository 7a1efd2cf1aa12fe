/*
 * Pulls the updated fighter data and combo data out of an OK reply as serialized classes. For a
 * failed reply both properties stay null.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class ApplyTrainingResponse : RequestResponse
{
    private static String FIGHTER_DATA_PARAM = "fighterData";
    private static String COMBO_PARAM = "combo";
    private FighterData _fighterData;
    private ComboData _combo;

    public ApplyTrainingResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _fighterData = (FighterData) data.GetClass(FIGHTER_DATA_PARAM);
            _combo = (ComboData) data.GetClass(COMBO_PARAM);
        }
    }

    public FighterData FighterData { get { return _fighterData; } }
    public ComboData Combo { get { return _combo; } }
}
