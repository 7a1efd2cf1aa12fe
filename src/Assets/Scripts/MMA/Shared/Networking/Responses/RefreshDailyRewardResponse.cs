/*
 * Parses the reply to a daily reward refresh, reading a PlayerData object from "playerData" only
 * when the base response reports success.
 */
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class RefreshDailyRewardResponse : RequestResponse
{
    private const string PLAYER_DATA_PARAM = "playerData";
    private PlayerData _playerData;

    public RefreshDailyRewardResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _playerData = (PlayerData) data.GetClass(PLAYER_DATA_PARAM);
        }
    }

    /// <summary>
    /// Null when the reply was not OK.
    /// </summary>
    public PlayerData PlayerData { get { return _playerData; } }
}
