/*
 * Sends a fighter id and its slot collection as a serialized class. The reply is read as an
 * ApplyTrainingResponse, which carries the updated fighter data and combo data.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class ApplyTrainingRequest : PlayerActionRequest
{
    private static String FIGHTER_ID_PARAM = "fighterId";
    private static String SLOTS_PARAM = "slots";

    public ApplyTrainingRequest(int fighterId, SlotsCollection slots) : base(typeof (ApplyTrainingRequest))
    {
        _sendObject.PutInt(FIGHTER_ID_PARAM, fighterId);
        _sendObject.PutClass(SLOTS_PARAM, slots);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new ApplyTrainingResponse(response);
    }
}
