/*
 * Starts a fight in one of two forms: a serialized fake-fight description, or two fighter ids plus
 * the league sent as its integer enum value. Both constructors produce the command name "Fight",
 * and both read the reply as a FightResponse.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class FightRequest : PlayerActionRequest
{
    private static String FAKE_FIGHT_PARAM = "fakeFight";
    private static String FIGHTER_AID_PARAM = "fighterAId";
    private static String FIGHTER_BID_PARAM = "fighterBId";
    private static String LEAGUE_PARAM = "league";

    public FightRequest(FakeFightData fakeFight) : base(typeof (FightRequest))
    {
        _sendObject.PutClass(FAKE_FIGHT_PARAM, fakeFight);
    }

    public FightRequest(int fighterAId, int fighterBId, FightData.FightLeague league) : base(typeof (FightRequest))
    {
        _sendObject.PutInt(FIGHTER_AID_PARAM, fighterAId);
        _sendObject.PutInt(FIGHTER_BID_PARAM, fighterBId);
        _sendObject.PutInt(LEAGUE_PARAM, (int)league);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new FightResponse(response);
    }
}
