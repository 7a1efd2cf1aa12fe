/*
 * On success, reads the updated FighterData from the "fighterData" key of the reply to a
 * level-point spend.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class SpendLevelPointsResponse : RequestResponse
{
    private static String SIMPLE_FIGHTER_PARAM = "fighterData";
    private FighterData _fighterData;

    public SpendLevelPointsResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _fighterData = (FighterData) data.GetClass(SIMPLE_FIGHTER_PARAM);
        }
    }


    /// <summary>
    /// Stays null when IsOK is false.
    /// </summary>
    public FighterData FighterData { get { return _fighterData; } }
}
