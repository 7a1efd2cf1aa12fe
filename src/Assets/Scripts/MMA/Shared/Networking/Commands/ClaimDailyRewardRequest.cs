/*
 * Sends the caller's daily status value and reads the reply as a ClaimDailyRewardResponse, which
 * holds inventory and player data when the reply is OK.
 */
using System;
using Sfs2X.Entities.Data;

public class ClaimDailyRewardRequest : PlayerActionRequest
{
    private static String DAILY_STATUS_PARAM = "dailyStatus";

    public ClaimDailyRewardRequest(int dailyStatus) : base(typeof (ClaimDailyRewardRequest))
    {
        _sendObject.PutInt(DAILY_STATUS_PARAM, dailyStatus);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new ClaimDailyRewardResponse(response);
    }
}
