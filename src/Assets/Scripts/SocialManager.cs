/*
 * Connects social-platform sign-in results to the game's login flow. Init activates Google Play
 * Games once and makes it the active platform. The two authenticate callbacks then compare the
 * signed-in user's id with the login stored on the shared Gina instance: they continue the login,
 * relog as the new user, or send the player back after a failure. Init must run (Awake calls it)
 * before either callback, because both read _gina.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class SocialManager : MonoBehaviour
{
	private Gina _gina;

	private PlayGamesPlatform _googlePlay;

	private ISocialPlatform _activePlatform;

	// Use this for initialization
	private void Awake ()
	{
		Init ();
	}

	public void Init ()
	{
		_gina = Gina.Instance;

		// The null check stops repeated Init calls from activating the platform again, and it
		// keeps any platform assigned through the googlePlay setter.
		if (_googlePlay == null) {
			// Google Play Games setup
			_googlePlay = PlayGamesPlatform.Activate ();
		}

		_activePlatform = _googlePlay;
	}

	// Update is called once per frame
	private void Update ()
	{
	
	}

	public void ActiveSocialPlatformAuthenticate (bool success)
	{
		if (success) {
			// Success continues normally when no login is stored yet, or when the stored player's
			// login equals the platform user's id; Login runs only while the login screen is
			// showing.
			if (_gina.login == null || _gina.login == string.Empty || (_gina.loggedPlayer != null && _gina.loggedPlayer.Login == _activePlatform.localUser.id)) {
				if (_gina.mainScene.GetLoginScreenController ().gameObject.activeInHierarchy) {
					Login ();
				}
			} else if (_gina.login != string.Empty && _gina.login != _activePlatform.localUser.id) {
				// A different, non-empty stored login means another account signed in, so the game
				// relogs using the platform id.
				RelogToAnotherAccount (_activePlatform.localUser.id);
			}
		} else {

			// A failure within 0.2 seconds of loginTime counts as immediate (for example, started
			// at 10.0 and failed at 10.1) and offers to reenable the service.
			float totalLoginTime = Time.realtimeSinceStartup - _gina.loginTime;
			if (totalLoginTime < 0.2f) {
				_gina.mainScene.ShowErrorMessage ("This game requires that you are logged into Your Game Center account to play.\n" +
				"If You see this message that's probably because You disabled Game Center for this app.\n" +
				" Do You want to reenable Game Center?", ErrorScreenController.BUTTON_OK | ErrorScreenController.BUTTON_CANCEL, _gina.mainScene.GoToGameCenter, null, null);
			}
			// Away from the login screen, a failed sign-in returns the player to the start screen.
			if (!_gina.mainScene.GetLoginScreenController ().gameObject.activeInHierarchy) {
				GoBackToLoginScreen ();
			}
		}
	}

	/// <summary>
	/// Makes the same decisions as ActiveSocialPlatformAuthenticate, but reads the id from the
	/// Google Play platform rather than the active platform.
	/// </summary>
	public void GooglePlayAuthenticate (bool success)
	{
		if (success) {
			if (_gina.login == null || _gina.login == string.Empty || (_gina.loggedPlayer != null && _gina.loggedPlayer.Login == _googlePlay.localUser.id)) {
				if (_gina.mainScene.GetLoginScreenController ().gameObject.activeInHierarchy) {
					Login ();
				}
			} else if (_gina.login != string.Empty && _gina.login != _googlePlay.localUser.id) {
				RelogToAnotherAccount (_googlePlay.localUser.id);
			}
		} else {
			float totalLoginTime = Time.realtimeSinceStartup - _gina.loginTime;
			if (totalLoginTime < 0.2f) {
				_gina.mainScene.ShowErrorMessage ("This game requires that you are logged into Your Game Center account to play.\n" +
				"If You see this message that's probably because You disabled Game Center for this app.\n" +
				" Do You want to reenable Game Center?", ErrorScreenController.BUTTON_OK | ErrorScreenController.BUTTON_CANCEL, _gina.mainScene.GoToGameCenter, null, null);
			}
			if (!_gina.mainScene.GetLoginScreenController ().gameObject.activeInHierarchy) {
				GoBackToLoginScreen ();
			}
		}
	}

	private void GoBackToLoginScreen ()
	{
		_gina.mainScene.ShowErrorMessage ("You are not logged into Game Center.\nThe game will go back to Login Screen now.", ErrorScreenController.BUTTON_OK, null, null, null);
		_gina.mainScene.GoToStartScreen ();
	}

	private void RelogToAnotherAccount (string id)
	{
		_gina.mainScene.ShowErrorMessage ("You are logged as different user than the one who started the game.\nThe game will relog now.", ErrorScreenController.BUTTON_OK, null, null, null);
		// The same id is passed as both arguments of OnLoginUserClick.
		_gina.mainScene.GetLoginScreenController ().OnLoginUserClick (id, id);
	}

	private void GoBackToHomeScreen ()
	{
	}

	private void Login ()
	{
	}

	// GETTERS AND SETTERS OF THE PROPERTIES

	public PlayGamesPlatform googlePlay { get { return _googlePlay; } set { _googlePlay = value; } }

	/// <summary>
	/// Replacing this changes which user id ActiveSocialPlatformAuthenticate checks, but a later
	/// Init call resets it to Google Play.
	/// </summary>
	public ISocialPlatform activePlatform { get { return _activePlatform; } set { _activePlatform = value; } }
}
