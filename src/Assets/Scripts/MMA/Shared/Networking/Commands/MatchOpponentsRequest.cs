/*
 * Sends a fighter id together with the legal and illegal league ids. The reply is read as a
 * MatchOpponentsResponse, whose opponent data is filled only when the reply is OK.
 */
using System;
using Sfs2X.Entities.Data;

public class MatchOpponentsRequest : PlayerActionRequest
{
    private static String FIGHTER_ID_PARAM = "fighterId";
    private static String LEGAL_LEAGUE_ID_PARAM = "legalLeagueId";
    private static String ILLEGAL_LEAGUE_ID_PARAM = "illegalLeagueId";

    public MatchOpponentsRequest(int fighterId, int legalLeagueId, int illegalLeagueId) : base(typeof (MatchOpponentsRequest))
    {
        _sendObject.PutInt(FIGHTER_ID_PARAM, fighterId);
        _sendObject.PutInt(LEGAL_LEAGUE_ID_PARAM, legalLeagueId);
        _sendObject.PutInt(ILLEGAL_LEAGUE_ID_PARAM, illegalLeagueId);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new MatchOpponentsResponse(response);
    }
}
