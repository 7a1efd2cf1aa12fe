/*
 * Takes the matched-opponent data out of an OK reply as a serialized class. For a failed reply the
 * property stays null, so callers should check IsOK first.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

internal class MatchOpponentsResponse : RequestResponse
{
    private static String MATCH_OPPONENT_DATA_PARAM = "matchOpponentData";
    private MatchOpponentData _matchOpponentData;

    public MatchOpponentsResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _matchOpponentData = (MatchOpponentData) data.GetClass(MATCH_OPPONENT_DATA_PARAM);
        }
    }

    public MatchOpponentData MatchOpponentData { get { return _matchOpponentData; } }
}
