/*
 * Handles the settings screen. The slider handlers apply volume to the SoundManager when present
 * and always save it to PlayerPrefs, and OnEnable restores the sliders from those keys. The
 * short-log switch is mirrored into Gina and saved as 1 or 0. The account buttons forward to
 * MainScene. SetDelegate registers a connection callback that sends a fixed AddCashRequest of 100
 * and 20, and the handler credits the same amounts on success.
 */
using UnityEngine;

public class SettingsScreenController : Controller
{
	private Gina _gina;
	private ConnectionManager _cm;
	private MainScene _ms;
	private SettingsScreenView _view;
	private SoundManager _sm;

    [SerializeField]
    private UISlider _SfxVolume;

    [SerializeField]
    private UISlider _MusicVolume;

	/// <summary>
	/// Must run before the object is enabled, because OnEnable uses the view it assigns.
	/// </summary>
	public void Init(ApplicationController appControl)
	{
		base.Init(appControl);
		_view = GetComponent<SettingsScreenView>();
		_sm = Gina.Instance.soundManager;
		_cm = ConnectionManager.GetInstance();
		_gina = Gina.Instance;
		_ms = _gina.mainScene;
	}

    public override View GetView()
    {
        return _view;
    }

	public void Update()
	{
	}

	/// <summary>
	/// The volume is saved even without a SoundManager, so OnEnable can still restore the slider.
	/// </summary>
	public void SetSFXVolume(float volume)
    {		
        if(_sm != null)
        {
            _sm.sfxVolume = volume;
        }
        PlayerPrefs.SetFloat("SFXVOLUME", volume);
    }

    /// <summary>
    /// Reads the switch state from the view, so the switch must already be toggled.
    /// </summary>
    public void SetShortLog()
    {        
        Gina.Instance.IsShortLog = _view.switchScript.IsEnabled;
        PlayerPrefs.SetInt("IS_SHORT_LOG", _view.switchScript.IsEnabled ? 1 : 0);
    }

    public void SetMusicVolume(float volume)
    {
        if(_sm != null)
        {
            _sm.musicVolume = volume;
        }
        PlayerPrefs.SetFloat("MUSICVOLUME", volume);
	}

    public void PlaySFX()
    {
        Gina.Instance.soundManager.Play(SoundsList.Sounds.COUNTDOWN);
    }

    public void OnEnable()
    {
        _view.UpdateView();

        // GetFloat returns 0 for a missing key, so the sliders start at 0 until a volume has been
        // saved.
        float savedVolume = PlayerPrefs.GetFloat("SFXVOLUME");
        _SfxVolume.value = savedVolume;

        savedVolume = PlayerPrefs.GetFloat("MUSICVOLUME");
        _MusicVolume.value = savedVolume;
    }

    public void DestroyToken()
    {
    }

    public void SetDelegate()
	{
		_cm.SetOnConnectionDelegate(RemoteSendAddCashAfterPurchase);
	}

    public void RemoteSendAddCashAfterPurchase()
	{
        // These amounts must match the ones added in OnAddCashHandler.
        AddCashRequest request = new AddCashRequest(100, 20);
        _cm.RequestAction(request, OnAddCashHandler);
        _view.LockInput(true);
	}

    private void OnAddCashHandler(ActionRequest action, RequestResponse response)
	{
		if (response.IsOK)
        {
            if (_gina == null)
            {
                _gina = Gina.GetInstance();
            }
            // Credits fixed amounts rather than values from the response.
            _gina.loggedPlayer.BaseCash += 100;
            _gina.loggedPlayer.PremiumCash += 20;

            PlayerPrefs.SetString("SHOULD_ADD_MONEY", string.Empty);
        }
        else
        {
            _ms.ShowErrorMessage("Cannot buy item:\n" + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
        }
        // Unlocks on both outcomes.
        _view.LockInput(false);
	}   

	public void OnCreateAccountClick()
	{
		_ms.GoToCreateAccount();
	}

	public void OnSignInClick()
	{
		_ms.GoToSignIn();
	}

	public void OnAccountClick()
	{
		_ms.ShowAccountPopup();
	}
}
