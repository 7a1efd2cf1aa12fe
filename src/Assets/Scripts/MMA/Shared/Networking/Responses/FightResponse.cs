/*
 * Takes the fight data and the fighter data out of an OK reply as serialized classes. For a failed
 * reply both properties stay null, so callers should check IsOK first.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class FightResponse : RequestResponse
{
    private static String FIGHT_DATA_PARAM = "fightData";
    private static String FIGHTER_DATA_PARAM = "fighterData";
    private FightData _fightData;
    private FighterData _fighterData;

    public FightResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _fightData = (FightData) data.GetClass(FIGHT_DATA_PARAM);
            _fighterData = (FighterData) data.GetClass(FIGHTER_DATA_PARAM);
        }
    }

    public FightData FightData { get { return _fightData; } }
    public FighterData FighterData { get { return _fighterData; } }
}
