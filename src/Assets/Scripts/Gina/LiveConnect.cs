/*
 * Holds a social-login identity (name, id and mail), saves it to PlayerPrefs and loads it back. It
 * logs into the game through the start screen controller, passing the id as both arguments.
 */
using System;
using Reign;
using UnityEngine;

[Serializable]
public class LiveConnect : MonoBehaviour
{
    public bool autoLogin = false;

    public static Action<Action> runInUIThreadAction;

    public static Action<Action> runInUnityThreadAction;

    [HideInInspector]
    public StartScreenController _loginScreenController;

    private StartScreenView _loginScreenView;

    public string loggedInName = string.Empty;

    public string id = string.Empty;

    public string mail = string.Empty;

    public void Log_In_Out()
    {
    }

    private void LogonGame()
    {
        Gina.Instance.login = this.id;
        StartScreenController.tryingToConnectWithSocialID = true;
        // The same id is passed for both parameters.
        _loginScreenController.OnLoginUserClick(id, id);

    }

    private void PrepareData()
    {
        // PrepareData and LoadPlayerPrefsData use the same three keys; if one side renames a key,
        // the round trip breaks.
        PlayerPrefs.SetString("LIVE_CONNECT_LOGIN_MAILS", this.mail);
        PlayerPrefs.SetString("LIVE_CONNECT_LOGIN_ID", this.id);
        PlayerPrefs.SetString("LIVE_CONNECT_LOGIN_NAME", this.loggedInName);
    }

    public void LoadPlayerPrefsData()
    {
        // A key that is missing reads back as an empty string.
        this.mail = PlayerPrefs.GetString("LIVE_CONNECT_LOGIN_MAILS");
        this.id = PlayerPrefs.GetString("LIVE_CONNECT_LOGIN_ID");
        this.loggedInName = PlayerPrefs.GetString("LIVE_CONNECT_LOGIN_NAME");
    }
}
