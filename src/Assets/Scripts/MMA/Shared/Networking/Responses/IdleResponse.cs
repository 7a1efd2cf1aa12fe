/*
 * Takes the idle data out of an OK reply as a serialized class. For a failed reply it stays null.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

internal class IdleResponse : RequestResponse
{
    private static String IDLE_DATA_PARAM = "idleData";
    private IdleData _idleData;

    public IdleResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _idleData = (IdleData) data.GetClass(IDLE_DATA_PARAM);
        }
    }

    public IdleData IdleData { get { return _idleData; } }
}
