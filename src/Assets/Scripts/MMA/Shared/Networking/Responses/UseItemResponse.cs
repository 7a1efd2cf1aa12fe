/*
 * On success, reads the PlayerData sent back after an item is used, from the "playerData" key.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class UseItemResponse : RequestResponse
{
    private static String PLAYER_PARAM = "playerData";
    private PlayerData _playerData;

    public UseItemResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _playerData = (PlayerData) data.GetClass(PLAYER_PARAM);
        }
    }

    /// <summary>
    /// Null if the reply was not OK.
    /// </summary>
    public PlayerData PlayerData { get { return _playerData; }}
}
