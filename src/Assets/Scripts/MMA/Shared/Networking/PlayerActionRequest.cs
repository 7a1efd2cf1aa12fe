/*
 * An intermediate base class for player commands; it adds nothing to ActionRequest.
 */
using System;

public abstract class PlayerActionRequest : ActionRequest
{
    protected PlayerActionRequest(Type requestType) : base(requestType)
    {
    }
}
