/*
 * Sends a fighter id, a style id and two id lists, trainers and trainings, as one player action
 * request, and wraps the reply in SetStyleAndTrainersResponse.
 */
using System;
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

internal class SetStyleAndTrainersRequest : PlayerActionRequest
{
    private static String FIGHTER_ID_PARAM = "fighterId";
    private static String STYLE_ID_PARAM = "styleId";
    private static String TRAINER_IDS_PARAM = "trainerIds";
    private static String TRAINING_IDS_PARAM = "trainingIds";

    public SetStyleAndTrainersRequest(int fighterId, int styleId, ArrayList trainerIds, ArrayList trainingIds) : base(
        typeof (SetStyleAndTrainersRequest))
    {
        _sendObject.PutInt(FIGHTER_ID_PARAM, fighterId);
        _sendObject.PutInt(STYLE_ID_PARAM, styleId);
        // ToArray(typeof(int)) needs every element to be a boxed int, or it throws. An empty
        // ArrayList sends an empty array, and a null one throws NullReferenceException.
        _sendObject.PutIntArray(TRAINER_IDS_PARAM, (int[])trainerIds.ToArray(typeof(int)));
        _sendObject.PutIntArray(TRAINING_IDS_PARAM, (int[])trainingIds.ToArray(typeof(int)));
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new SetStyleAndTrainersResponse(response);
    }
}
