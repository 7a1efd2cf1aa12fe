/*
 * A command without parameters; the reply gets the default RequestResponse handling.
 */
using System;
using Sfs2X.Entities.Data;

public class FillWinLostRatioRequest : PlayerActionRequest
{
    public FillWinLostRatioRequest() : base(typeof (FillWinLostRatioRequest))
    {
    }
}
