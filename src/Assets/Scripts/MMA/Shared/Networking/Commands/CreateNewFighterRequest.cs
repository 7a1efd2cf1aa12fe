/*
 * Sends the avatar, fighter template and weight class ids as integers, plus the chosen fighter
 * name as a UTF string. The reply is read as a CreateNewFighterResponse, whose fighter data is
 * filled only when the server reports success.
 */
using System;
using Sfs2X.Entities.Data;

public class CreateNewFighterRequest : PlayerActionRequest
{
    private static String AVATAR_ID_PARAM = "avatarId";
    private static String FIGHTER_TEMPLATE_ID_PARAM = "fighterTemplateId";
    private static String WEIGHT_CLASS_ID_PARAM = "weightClassId";
    private static String FIGHTER_NAME_PARAM = "fighterName";

    public CreateNewFighterRequest(int avatarId, int fighterTemplateId, int weightClassId, string fighterName) : base(typeof (CreateNewFighterRequest))
    {
        _sendObject.PutInt(AVATAR_ID_PARAM, avatarId);
        _sendObject.PutInt(FIGHTER_TEMPLATE_ID_PARAM, fighterTemplateId);
        _sendObject.PutInt(WEIGHT_CLASS_ID_PARAM, weightClassId);
        _sendObject.PutUtfString(FIGHTER_NAME_PARAM, fighterName);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new CreateNewFighterResponse(response);
    }
}
