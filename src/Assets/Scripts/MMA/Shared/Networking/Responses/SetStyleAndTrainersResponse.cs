/*
 * Wraps the reply to the style and trainers request; only the status read by the base
 * RequestResponse is used.
 */
using System;
using Sfs2X.Entities.Data;

internal class SetStyleAndTrainersResponse : RequestResponse
{
    private static String FIGHTER_DATA_PARAM = "fighterData";

    public SetStyleAndTrainersResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
        }
    }
}
