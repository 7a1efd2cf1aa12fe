/*
 * A command without parameters; the reply gets the default RequestResponse handling.
 */
using System;
using Sfs2X.Entities.Data;

public class AddStyleAndTrainersRequest : PlayerActionRequest
{
    public AddStyleAndTrainersRequest() : base(typeof (AddStyleAndTrainersRequest))
    {
    }
}
