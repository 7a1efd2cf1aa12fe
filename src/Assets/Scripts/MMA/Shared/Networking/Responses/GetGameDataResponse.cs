/*
 * Takes the game data and the player data out of an OK reply as serialized classes. For a failed
 * reply both properties stay null, so callers should check IsOK before reading them.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class GetGameDataResponse : RequestResponse
{
    private static String GAME_DATA_PARAM = "gameData";
    private static String PLAYER_DATA_PARAM = "playerData";
    private GameData _gameData;
    private PlayerData _playerData;

    public GetGameDataResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _gameData = (GameData) data.GetClass(GAME_DATA_PARAM);
            _playerData = (PlayerData) data.GetClass(PLAYER_DATA_PARAM);
        }
    }

    public GameData GameData { get { return _gameData; } }
    public PlayerData PlayerData { get { return _playerData; } }
}
