/*
 * Sends a fighter id and an integer array of points to spend, taken either from the caller's array
 * or built from three named amounts, and wraps the reply in SpendLevelPointsResponse.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;

public class SpendLevelPointsRequest : PlayerActionRequest
{
    private static String FIGHTER_PARAM = "fighterId";
    private static String POINTS_UPGRADE_PARAM = "pointsUpgrade";

    public SpendLevelPointsRequest(int fighterId, int[] pointsArray) : base(typeof (SpendLevelPointsRequest))
    {
        _sendObject.PutInt(FIGHTER_PARAM, fighterId);
        // The array is sent exactly as given, whatever its length or order.
        _sendObject.PutIntArray(POINTS_UPGRADE_PARAM, pointsArray);
    }

    /// <summary>
    /// Fixes the order as hp, energy, time: (5, energy: 2) sends [0, 2, 0]. A call with only a
    /// fighter id binds here and sends all zeros.
    /// </summary>
    public SpendLevelPointsRequest(int fighterId, int hp = 0, int energy = 0, int time = 0) : base(typeof (SpendLevelPointsRequest))
    {
        int[] pointsTab = new int[3];
        pointsTab[0] = hp;
        pointsTab[1] = energy;
        pointsTab[2] = time;
        _sendObject.PutInt(FIGHTER_PARAM, fighterId);
        _sendObject.PutIntArray(POINTS_UPGRADE_PARAM, pointsTab);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new SpendLevelPointsResponse(response);
    }
}
