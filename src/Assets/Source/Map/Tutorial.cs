using UnityEngine;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Each value is one bit, so a player's progress fits in one int. ALL is the OR of all twelve,
    /// 4095.
    /// </summary>
    [System.Flags]
    public enum Tutorials
    {
        None = 0,
        CreateFighter = 1,
        Train = 2,
        Fight = 4,
        Inventory = 8,
        Trainers = 16,
        Shop = 32,
        FightScreen = 64,
        FighterEnergyInfo = 128,
        ETrainingShortcut = 256,
        NewLeague = 512,
        ADD_STATS = 1024,
        FIRST_GROUP_FIGHT = 2048,
        ALL = CreateFighter | Train | Fight | Inventory | Trainers | Shop | FightScreen | FighterEnergyInfo | ETrainingShortcut | NewLeague | ADD_STATS | FIRST_GROUP_FIGHT
    }

    // Marks the tutorial as played in the player's mask and saves the mask on the server.
    public void Set(Tutorials tutorial)
    {
        Gina gina = Gina.Instance;
        // OR keeps the bits already set, and the whole mask is sent rather than just the new bit.
        gina.loggedPlayer.ActualTutorial |= tutorial;
        ConnectionManager.GetInstance().RequestAction(new SetTutorialRequest((int)gina.loggedPlayer.ActualTutorial), null);
    }

    // True while the tutorial is still to be shown.
    public bool CheckIfTutorialPassed(Tutorials tutorial)
    {
        // For a combined value this stays true while any of its bits is missing, e.g. Train|Fight
        // when only Train is set.
        return (Gina.Instance.loggedPlayer.Tutorial & (int)tutorial) != (int)tutorial;
    }
}
