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

    public abstract void ShowErrorMessage(string message, int buttonMask, ErrorScreenController.OnButtonClick onOk, ErrorScreenController.OnButtonClick onCancel, ErrorScreenController.OnButtonClick onRetry);

    public virtual void Update()
    {
        ServerConnector.Instance.Update();
    }
}
