/*
 * Handles the statistic screen's actions: it sends the level points chosen in
 * FighterStatisticScreenView to the server, applies the returned fighter data, and navigates to
 * the home or fighter-creation screens. The view is locked while a request is pending. It is
 * unlocked by the success handler, or by UnlockView after an error. The view's UpdateView reads
 * tabToActivateIdx to choose the opening tab.
 */
using System.Collections;
using com.gardedex.mma.shared.data;

public class FighterStatisticScreenController : Controller
{
    private MainScene _ms;
	private FighterStatisticScreenView _view;
	private ConnectionManager _cm;
	private Gina _gina;

	public int tabToActivateIdx = 0;

	#region MonoMethods

	private void Awake()
	{
		Init(null);
	}

	private void Update()
	{
	}

	#endregion MonoMethods

	public void Init(ApplicationController appController)
	{
		// Awake passes null, which skips base.Init and only gathers references; a later call with
		// an application controller also runs base.Init.
		if (appController != null)
		{
			base.Init(appController);
		}

		_view = GetComponent<FighterStatisticScreenView>();
		_cm = ConnectionManager.GetInstance();
		_gina = Gina.Instance;
		_ms = (MainScene)_app;
	}

	public override View GetView()
	{
		return _view;
	}

	/// <summary>
	/// Started at the end of the view's UpdateView; waits for three frame ends, then hides the
	/// transition panel.
	/// </summary>
	public IEnumerator UpdateViewFinished()
	{
		yield return new UnityEngine.WaitForEndOfFrame();
		yield return new UnityEngine.WaitForEndOfFrame();
		yield return new UnityEngine.WaitForEndOfFrame();
		_ms.HideTransitionPanel();
	}

	public void OnOKClick()
	{
		_view.LockInput(true);
		int eP = _view.GetEnergyPoints();
		int tP = _view.GetTimePoints();
		int hP = _view.GetHpPoints();

		SpendLevelPointsRequest request = new SpendLevelPointsRequest(_gina.selectedFighter.FighterId, hP, eP, tP);
		_cm.RequestAction(request, OnSpendLevelPointsHandler);
	}

	public void OnHomeClick()
	{
		_app.GoToHomeScreen(_gina.loggedPlayer);
        // Resets the tab index so the next visit opens on the first tab.
        tabToActivateIdx = 0;
	}

	public void OnChangeCoachAcceptClick()
	{
	}

	private void OnChangeCoachAndStyleHandler(ActionRequest ar, RequestResponse rr)
	{
	}

	private void OnSpendLevelPointsHandler(ActionRequest action, RequestResponse response)
	{
		if (response.IsOK)
		{
			// On success, logs a progression start event with the fighter's index in the player's
			// list and its level, then merges the returned fighter data. The view is refreshed
			// before input is unlocked, so unlocking re-evaluates the buttons against the new
			// point totals.
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,
																string.Format("Fighter_{0}", _gina.loggedPlayer.Fighters.IndexOf(_gina.selectedFighter)),
																string.Format("Level_{0}", _gina.selectedFighter.Level));

			SpendLevelPointsResponse castedResponse = response as SpendLevelPointsResponse;
			FighterData newFighter = castedResponse.FighterData;
			_gina.selectedFighter.GetBaseAttribsAfterLevelPoints(newFighter);
			_gina.UpdateFighters();
			_view.UpdateView();

			_view.LockInput(false);
		}
		else
		{
			// On failure, the error screen's OK button calls UnlockView, which re-enables input
			// and hides the error panel.
			_gina.showError("Couldn't update statistics", ErrorScreenController.BUTTON_OK, UnlockView, null, null);
		}
	}

	public void OnCreateNewFighterButtonClick()
	{
		_ms.GoToCreateFighter(_gina.GameData);
	}

	public void UnlockView()
	{
		_view.LockInput(false);
		NGUITools.SetActive(_gina.errorPanel, false);
	}
}
