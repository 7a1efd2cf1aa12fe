/*
 * Takes the inventory and the player data out of an OK reply as serialized classes. For a failed
 * reply both properties stay null, so callers should check IsOK first.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class ClaimDailyRewardResponse : RequestResponse
{
    private static String INVENTORY_PARAM = "inventory";
    private static String PLAYER_DATA_PARAM = "playerData";
    private InventoryData _inventory;
    private PlayerData _playerData;

    public ClaimDailyRewardResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _inventory = (InventoryData) data.GetClass(INVENTORY_PARAM);
            _playerData = (PlayerData) data.GetClass(PLAYER_DATA_PARAM);
        }
    }

    public InventoryData Inventory { get { return _inventory; } }
    public PlayerData PlayerData { get { return _playerData; } }
}
