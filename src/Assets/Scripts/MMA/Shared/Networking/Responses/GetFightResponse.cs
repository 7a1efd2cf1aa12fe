/*
 * Takes the requested fight's data out of an OK reply. For a failed reply the property stays null.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class GetFightResponse : RequestResponse
{
    private static String FIGHT_DATA_PARAM = "fightData";
    private FightData _fightData;

    public GetFightResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _fightData = (FightData) data.GetClass(FIGHT_DATA_PARAM);
        }
    }

    public FightData FightData { get { return _fightData; } }
}
