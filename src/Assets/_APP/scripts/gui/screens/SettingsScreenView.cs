/*
 * Lets the player toggle between English and "RUS", saving each change immediately. A snapshot
 * taken on enable decides whether closing the screen shows a language-change notice. Also shows
 * and hides a credits panel.
 */
using UnityEngine;

public class SettingsScreenView : View
{
	private SettingsScreenController _controller;

	[SerializeField]
	private UIButton _createAccountButton;

	[SerializeField]
	private UILabel _languageLabel;

	[SerializeField]
	private GameObject _credits;

	[SerializeField]
	private TweenPosition _creditsTween;

	private string language;
	private string oldLanguage;

	public SwitchButtonScript switchScript;

	/// <summary>
	/// Calls OnEnable so the language baseline is re-read along with the switch state.
	/// </summary>
	public override void UpdateView()
	{
		switchScript.IsEnabled = Gina.Instance.IsShortLog;		
		OnEnable();
	}

	private void OnEnable()
	{
		language = PlayerPrefs.GetString(LocalizationManager.playerPrefsLanguageKey, LocalizationManager.playerPrefsEnglishLanguageKey);
		oldLanguage = language;
	}

	public void CloseSettings()
	{
        NGUITools.SetActive(this.gameObject, false);

		// Show error message
		if (oldLanguage != language)
			Gina.GetInstance().mainScene.ShowErrorMessage(Localization.Get("MET_TEXT_CHANGE_LANGUAGE_INFO"), ErrorScreenController.BUTTON_OK, null, null, null);
	}

	public void NextLanguage()
	{
		// The English key switches to "RUS", and any other value switches back to English. Two
		// presses return the original value, and closing then shows no notice.
		language = (language == LocalizationManager.playerPrefsEnglishLanguageKey) ? "RUS" : LocalizationManager.playerPrefsEnglishLanguageKey;
		_languageLabel.text = language;

		PlayerPrefs.SetString(LocalizationManager.playerPrefsLanguageKey, language);

	}

	public void ShowCredits()
	{
		NGUITools.SetActive(_credits, true);
	}

	public void HideCredits()
	{
		// Rewinds the tween before hiding, so the next ShowCredits plays from the start.
		_creditsTween.ResetToBeginning();
		NGUITools.SetActive(_credits, false);
	}
}
