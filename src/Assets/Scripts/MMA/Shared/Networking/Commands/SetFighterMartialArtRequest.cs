/*
 * Sends a fighter id, a coach id and a style id as three integers in one player action request,
 * and turns the reply into a SetFighterMartialArtResponse.
 */
using System;
using Sfs2X.Entities.Data;

/**
 * Used to set fighter style and trainers.
 * */
internal class SetFighterMartialArtRequest : PlayerActionRequest
{
    private static String FIGTER_ID_PARAM = "fighterId";
    private static String COACH_ID_PARAM = "coachId";
    private static String STYLE_ID_PARAM = "styleId";
    

    /// <summary>
    /// All three ids are sent as given; nothing here checks that they exist or fit together.
    /// </summary>
    public SetFighterMartialArtRequest(int figterId,int coachId,int styleId) : base(typeof(SetFighterMartialArtRequest))
    {
        _sendObject.PutInt(FIGTER_ID_PARAM, figterId);
        _sendObject.PutInt(COACH_ID_PARAM, coachId);
        _sendObject.PutInt(STYLE_ID_PARAM, styleId);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new SetFighterMartialArtResponse(response);
    }
}
