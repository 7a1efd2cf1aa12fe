/*
 * Sends the language as its integer enum value and the game version as a float. The reply is read
 * as a GetGameDataResponse, which carries the game data and the player data.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class GetGameDataRequest : PlayerActionRequest
{
    private static String LANGUAGE_PARAM = "language";
    private static String GAME_VERSION_PARAM = "gameVersion";

    public GetGameDataRequest(GameData.Language language, float gameVersion) : base(typeof (GetGameDataRequest))
    {
        _sendObject.PutInt(LANGUAGE_PARAM, (int)language);
        _sendObject.PutFloat(GAME_VERSION_PARAM, gameVersion);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new GetGameDataResponse(response);
    }
}
