/*
 * Wraps the reply; only the status read by the base RequestResponse is used.
 */
using Sfs2X.Entities.Data;

public class SetAllowIllegalResponse : RequestResponse
{
    public SetAllowIllegalResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
        }
    }
}
