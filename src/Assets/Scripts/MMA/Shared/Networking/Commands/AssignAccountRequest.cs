/*
 * Sends four UTF strings exactly as given: the current login, the new login, the value the caller
 * passes for currentPasswordMd5, and the new password. The reply gets the default RequestResponse
 * handling.
 */
using System;
using Sfs2X.Entities.Data;

public class AssignAccountRequest : PlayerActionRequest
{
    private static String CURRENT_LOGIN_PARAM = "currentLogin";
    private static String NEW_LOGIN_PARAM = "newLogin";
    private static String CURRENT_PASSWORD_MD5_PARAM = "currentPasswordMd5";
    private static String NEW_PASSWORD_PARAM = "newPassword";

    public AssignAccountRequest(string currentLogin, string newLogin, string currentPasswordMd5, string newPassword) : base(typeof (AssignAccountRequest))
    {
        _sendObject.PutUtfString(CURRENT_LOGIN_PARAM, currentLogin);
        _sendObject.PutUtfString(NEW_LOGIN_PARAM, newLogin);
        _sendObject.PutUtfString(CURRENT_PASSWORD_MD5_PARAM, currentPasswordMd5);
        _sendObject.PutUtfString(NEW_PASSWORD_PARAM, newPassword);
    }
}
