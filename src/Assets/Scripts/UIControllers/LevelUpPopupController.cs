/*
 * Backs the level-up popup. It stores the reached level through SetData and lets LevelUpPopupView
 * pull the level and an optional new-gym text. CheckIfNewGymAvaiable finds the logged player's gym
 * whose Level matches the stored level. OnOKClick switches the main scene to the fighter's
 * statistics tab before hiding the popup, while OnAbortClick just hides it. Init must come before
 * SetData.
 */
using UnityEngine;


public class LevelUpPopupController : Controller
{
    private LevelUpPopupView _view;
    private Gina _gina;

    private int _level;

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Also initializes the view here, so the view's fields are set before the first SetData
    /// triggers UpdateView.
    /// </summary>
    public void Init(ApplicationController applicationController)
    {
        base.Init(applicationController);
        _gina = Gina.Instance;
        _view = this.GetComponent<LevelUpPopupView>();
        _view.Init();
    }

    public override View GetView()
    {
        return _view;
    }

    public void OnAbortClick()
    {
        com.gardedex.mma.shared.data.GymData gymData = CheckIfNewGymAvaiable();


        if (gymData != null)
        {
        }

        NGUITools.SetActive(this.gameObject, false);
    }

    public void OnOKClick()
    {
        com.gardedex.mma.shared.data.GymData gymData = CheckIfNewGymAvaiable();
        if (gymData != null)
        {
        }

        // The tab is set before navigating so the fighter screen opens on Stats. The cast requires
        // _app to be a MainScene; otherwise it throws InvalidCastException.
        _gina.mainScene.SetStatisticScreenTab((int)FighterStatisticScreenView.Tabs.Stats);
        ((MainScene)_app).GoToFighterInfo(Gina.Instance.selectedFighter);

        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Scans gyms in order and stops at the first one whose Level equals _level. That gym is
    /// returned only when its Count is 0. If its Count is above 0, or no gym matches, the result is
    /// null. For example, with _level 5 and a level-5 gym of Count 0, that gym is returned.
    /// </summary>
    public com.gardedex.mma.shared.data.GymData CheckIfNewGymAvaiable()
    {
        Gina gina = Gina.Instance;
        for (int i = 0; i < gina.loggedPlayer.GymsCount; i++)
        {
            com.gardedex.mma.shared.data.GymData gd = gina.loggedPlayer.GetGymByIdx(i);
            if (_level == gd.Level)
            {
                if (gd.Count > 0)
                {
                    return null;
                }
                else
                {
                    return gd;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The view reads GetLevel and GetGymText during UpdateView, so the level must be stored before
    /// the redraw.
    /// </summary>
    public void SetData(int level)
    {
        _level = level;
        _view.UpdateView();
    }

    /// <summary>
    /// Returns an empty string when no gym qualifies, which leaves the view's gym label blank.
    /// </summary>
    internal string GetGymText()
    {
        com.gardedex.mma.shared.data.GymData gd = CheckIfNewGymAvaiable();
        if (gd != null)
        {
            return "New gym: " + gd.Name + "\n avaiable";
        }
        return string.Empty;
    }

    public int GetLevel()
    {
        return _level;
    }
}
