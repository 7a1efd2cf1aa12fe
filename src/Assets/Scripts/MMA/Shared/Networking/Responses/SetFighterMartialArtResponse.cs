/*
 * Wraps the reply; only the status read by the base RequestResponse is used.
 */
using Sfs2X.Entities.Data;

internal class SetFighterMartialArtResponse : RequestResponse
{
    public SetFighterMartialArtResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
        }
    }
}
