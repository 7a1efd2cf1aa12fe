/*
 * Takes the new fighter's data out of an OK reply as a serialized class. For a failed reply the
 * property stays null.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class CreateNewFighterResponse : RequestResponse
{
    private static String FIGHTER_DATA_PARAM = "fighterData";
    private FighterData _fighterData;

    public CreateNewFighterResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _fighterData = (FighterData) data.GetClass(FIGHTER_DATA_PARAM);
        }
    }

    public FighterData FighterData { get { return _fighterData; } }
}
