/*
 * Wraps the reply; only the status read by the base RequestResponse is used.
 */
using Sfs2X.Entities.Data;

public class SetTutorialResponse : RequestResponse
{
    public SetTutorialResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
        }
    }
}
