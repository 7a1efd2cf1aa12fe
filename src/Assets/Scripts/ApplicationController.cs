/*
 * Base class for scene controllers. It declares the navigation targets and the error popup that
 * each scene supplies, and it pumps the server connector once per frame.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public abstract class ApplicationController : MonoBehaviour
{
    public abstract void GoToStartScreen();
    public abstract void GoToHomeScreen(PlayerData data);
    public abstract void GoToFighterInfo(FighterData data);
    public abstract void GoToMatchOpponent(FighterData data);
    public abstract void GoToFightInfo(FightData data, bool oldFight = false);
    public abstract void GoToTraining();
    public abstract void GoToCreateFighter(GameData gd);

    public abstract void ShowErrorMessage(string message, int buttonMask = ErrorScreenController.BUTTON_OK, ErrorScreenController.OnButtonClick onOk = null, ErrorScreenController.OnButtonClick onCancel = null, ErrorScreenController.OnButtonClick onRetry = null);

    /// <summary>
    /// Subclasses that override Update must call this base version, or the connector stops
    /// updating.
    /// </summary>
    public virtual void Update()
    {
        ServerConnector.Instance.Update();
    }
}
