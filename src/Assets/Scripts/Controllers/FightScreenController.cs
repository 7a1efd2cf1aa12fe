/*
 * Drives the fight screen. Init wires up the view and the main scene, and SetData stores the fight
 * and the replay flag. GoToFightSummary then leaves either to the summary or back. Outside
 * replays, SetData copies fighter A's values into the globally selected fighter, which is what the
 * summary receives. The log text generators are created lazily on first request.
 */
using com.gardedex.mma.shared.data;
using System.Collections;
using UnityEngine;

public class FightScreenController : Controller
{
	private FightScreenView _view;
	private MainScene _ms;
	private FightData _fightData = new FightData();
	private InfoProgressBar hpBar;
	private InfoProgressBar energyBar;
	private InfoProgressBar timeBar;
	private int tempHp;
	private bool _replay;
	private FightLogTextGenerator _fightLogTextGenerator;
	private ShortFightLogTextGenerator _shortFightLogTextGenerator;

	private void Awake()
	{

	}

	public override View GetView()
	{
		return _view;
	}

	/// <summary>
	/// Must run before GoToFightSummary or UpdateViewFinished, since both use the main scene cast
	/// here. The cast throws if the app object is not a MainScene.
	/// </summary>
	public void Init(ApplicationController appController)
	{
		base.Init(appController);

		_view = gameObject.GetComponent<FightScreenView>();
		_view.Init();
		_ms = (MainScene)_app;
	}

	public void SetData(FightData fd, bool replay)
	{
		_fightData = fd;
		_replay = replay;
		_view._replay = replay;
		if (!_replay)
		{
			Gina.Instance.selectedFighter.CopyValuesFrom(_fightData.FighterA);
		}
	}

	public FightData GetFightData()
	{
		return _fightData;
	}

	public void GoToFightSummary(bool animation)
	{
		if (!_replay)
		{
			_ms.GoToFightSummary(Gina.Instance.selectedFighter, _fightData, animation);
		}
		else
		{
			_ms.OnBackButtonPressed();
		}
	}

	public void GoToFightSummaryWithoutAnim()
	{
		GoToFightSummary(false);
	}

	/// <summary>
	/// A coroutine, so it runs only when started with StartCoroutine. It hides the transition panel
	/// after three frames have fully finished.
	/// </summary>
	internal IEnumerator UpdateViewFinished()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		_ms.HideTransitionPanel();
	}

	public void SetFightLogLanguage()
	{
		_fightLogTextGenerator = new FightLogTextGenerator();
	}

	public FightLogTextGenerator GetFightLogTextGenerator()
	{
		if (_fightLogTextGenerator == null)
		{
			SetFightLogLanguage();
		}
		return _fightLogTextGenerator;
	}

	public void SetShortFightLogLanguage()
	{
		_shortFightLogTextGenerator = new ShortFightLogTextGenerator();
	}

	public ShortFightLogTextGenerator GetShortFightLogTextGenerator()
	{
		if (_shortFightLogTextGenerator == null)
		{
			SetShortFightLogLanguage();
		}
		return _shortFightLogTextGenerator;
	}

	/// <summary>
	/// The setter changes only the controller's flag; the view's copy, written in SetData, keeps
	/// its old value.
	/// </summary>
	public bool isOldFight
	{
		get { return _replay; }
		set { _replay = value; }
	}
}
