/*
 * Drives the home screen. Init wires the view and services and initialises the view, and SetData
 * stores the player together with the fighter selected at that moment. The button handlers
 * navigate to matchmaking, training or fighter info. UpdateViewFinished hides the transition panel
 * two frame ends after it starts.
 */
using System.Collections;
using com.gardedex.mma.shared.data;

public class HomeScreenController : Controller
{
	private HomeScreenView _view;
    FighterData _fighterData;

	private ConnectionManager _cm;
	private Gina _gina;
	private PlayerData _player;
	private MainScene _ms;
	private string _login;
	private string _playerId;
	#region MonoMethods
	public UITexture tex;
	private void Awake()
	{
	}

	public void Init(ApplicationController appController)
	{
		base.Init(appController);
		_view = GetComponent<HomeScreenView>();
		_cm = ConnectionManager.GetInstance();
		_gina = Gina.Instance;
		_ms = (MainScene)_app;
		_view.Init();
	}

	public override HomeScreenView GetView()
	{
		return _view;
	}

    public void SetData (PlayerData data)
    {
        _player = data;
        // The rank fight button uses this stored fighter, so SetData must run before
        // OnRankFightButtonClick; fighter info reads Gina.selectedFighter directly.
        _fighterData = _gina.selectedFighter; 
    }

	private void Update()
	{
	}
	#endregion MonoMethods

	#region https_and_update
	void OnTestUpdate(ActionRequest action, RequestResponse response)
	{
		if (response.IsOK)
		{
		}
		else
		{
		}
	}

	/// <summary>
	/// On success, restores the selected fighter's health, energy and time to their maxima locally
	/// and refreshes the fighter info shown; on failure nothing changes.
	/// </summary>
	void CheatHealFighterHandler(ActionRequest action, RequestResponse response)
	{
		if (response.IsOK)
		{
			_gina.selectedFighter.Health = _gina.selectedFighter.MaxHealth;
			_gina.selectedFighter.Energy = _gina.selectedFighter.MaxEnergy;
			_gina.selectedFighter.Time = _gina.selectedFighter.MaxTime;
			_ms.UpdateFighterInfo(_gina.selectedFighter);
		}
		else
		{
		}
	}

	#endregion https_and_update

	#region button_click_events
	public void OnRankFightButtonClick()
	{
		_app.GoToMatchOpponent(_fighterData);
	}
	
	public void OnTrainAttributeButtonClick()
	{
		_app.GoToTraining();
	}

	public void OnStrengthButtonClick()
	{
	}
	public void OnStatisticButtonClick()
	{
        _ms.GoToFighterInfo(_gina.selectedFighter);
    }

	#endregion

	public FighterData GetFighterData()
	{
		return _fighterData;
	}

	public PlayerData GetPlayerData()
	{
		return _player;
	}

	public IEnumerator UpdateViewFinished()
	{
		yield return new UnityEngine.WaitForEndOfFrame();
		yield return new UnityEngine.WaitForEndOfFrame();
		_ms.HideTransitionPanel();
	}
}
