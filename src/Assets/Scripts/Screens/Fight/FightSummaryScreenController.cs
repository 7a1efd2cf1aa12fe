/*
 * Holds the finished fight for the summary screen. SetFightData works out the prize money for the
 * selected fighter and refreshes the view and the fighter info. The close button returns to
 * opponent matching, then shows level-up and league-change screens when fighter A's level or
 * league moved.
 */
using com.gardedex.mma.shared.data;
using UnityEngine;

public class FightSummaryScreenController : Controller
{
	private Gina _gina;

	private FightSummaryScreenView _view;

	private MainScene _ms;

	private FightData _fightData;

	private FighterData _fighterDataBeforeFight;

	private int _moneyGained;

	public bool playSound = true;

	public int moneyGained
	{
		get
		{
			return _moneyGained;
		}
		set
		{
			_moneyGained = value;
		}
	}

	private void Awake()
	{
	}

	private void Update()
	{
	}

	public void Init(ApplicationController app)
	{
		_view = GetComponent<FightSummaryScreenView>();
		base.Init(app);
		_view.Init();
		_ms = (MainScene)app;
		_gina = Gina.Instance;
	}

	public override View GetView()
	{
		return _view;
	}

	/// <summary>
	/// Passing the same fight data again turns playSound off; any other fight turns it back on.
	/// </summary>
	public void SetFightData(FightData fd, bool animated = false)
	{
		if (fd == _fightData)
		{
			playSound = false;
		}
		else
		{
			playSound = true;
		}
		_fightData = fd;
		NGUITools.SetActive(base.gameObject, true);
		// The selected fighter gets the winner's prize only when its id matches WinnerId; every
		// other case gets the loser's prize.
		if (_gina.selectedFighter.FighterId == _fightData.WinnerId)
		{
			_moneyGained = _fightData.WinnerCashPrize;
		}
		else
		{
			_moneyGained = _fightData.LoserCashPrize;
		}
		_view.animated = animated;
		_view.UpdateView();
		_ms.UpdateFighterInfo(_gina.selectedFighter);
	}

	private void CheckIfLeagueChanged()
	{
		// Compares fighter A's league before and after the fight: a lower end id is passed with
		// advancment false, a higher one with true, and an equal one does nothing.
		int beginLeagueIdA = _fightData.BeginLeagueIdA;
		int endLeagueIdA = _fightData.EndLeagueIdA;
		if (endLeagueIdA != beginLeagueIdA)
		{
			if (endLeagueIdA < beginLeagueIdA)
			{
				GoToLeagueChange(endLeagueIdA, false, _fightData.FightType);
			}
			else if (endLeagueIdA > beginLeagueIdA)
			{
				GoToLeagueChange(endLeagueIdA, true, _fightData.FightType);
			}
		}
	}

	public void OnLogButtonClick()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void SetFighterDataBeforeFight(FighterData fd)
	{
		_fighterDataBeforeFight = fd;
	}

	public FighterData GetFighterDataBeforeFight()
	{
		return _fighterDataBeforeFight;
	}

	public FightData GetFightData()
	{
		return _fightData;
	}

	public void ShowError(string msg)
	{
		_ms.ShowErrorMessage(msg, ErrorScreenController.BUTTON_OK, null, null, null);
	}

	public void OnCloseButtonClick()
	{
		_gina.soundManager.Play(SoundsList.Sounds.CLOSE_POPUP);
		_ms.GoToMatchOpponent(_gina.selectedFighter);
		NGUITools.SetActive(base.gameObject, false);
		_ms.ShowTopBar(true);
		// A level-up screen is requested when A's level differs from its begin level, before the
		// league check.
		if (_fightData.FighterA.Level - _fightData.BeginLevelA != 0)
		{
			_ms.GoToLevelUp(_fightData.FighterA.Level);
		}
		CheckIfLeagueChanged();
		_view.AnimatedPanel.ResetToBeginning();
	}

	public void GoToLeagueChange(int newLeagueId, bool advancment, FightData.FightLeague LeagueType)
	{
		_ms.GoToLeagueChange(newLeagueId, advancment, LeagueType);
	}
}
