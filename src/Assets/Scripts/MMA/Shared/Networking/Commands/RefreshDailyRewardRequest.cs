/*
 * Sends the daily status value and reads the reply as a RefreshDailyRewardResponse instead of the
 * default response type.
 */
using System;
using Sfs2X.Entities.Data;

public class RefreshDailyRewardRequest : PlayerActionRequest
{
    private static String DAILY_STATUS_PARAM = "dailyStatus";

    public RefreshDailyRewardRequest(int dailyStatus) : base(typeof (RefreshDailyRewardRequest))
    {
        _sendObject.PutInt(DAILY_STATUS_PARAM, dailyStatus);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new RefreshDailyRewardResponse(response);
    }
}
