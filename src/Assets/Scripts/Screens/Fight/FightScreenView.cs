/*
 * Plays back a finished fight: after a pre-fight stats pause and a countdown, it walks every round
 * and hit of the controller's FightData, builds a full and a short coloured log, and records each
 * fighter's health after every hit. The chosen log is then typed out character by character into
 * one of two UITextLists, and the health bars move each time a '#' marker is reached. UpdateView
 * starts the chain ViewPreFightScreen, ViewFightData, AnimateLogText,
 * DelayedToggleFightLogAnimation. The shared _finished flag lets SetFinished cut the typing short,
 * and it makes sure GoToFightSummary is called at most once after each UpdateView. Fighter A is
 * shown as the player side and fighter B as the opponent.
 */
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;
using com.gardedex.mma.shared.mathematics;
using UnityEngine;

public class FightScreenView : View
{
	private FightScreenController _controller;

	public InfoProgressBar _opponentHpBar;

	public InfoProgressBar _playerHpBar;

	/// <summary>
	/// Running health of fighter A (player bar), with B's below; both start from the fight's begin
	/// values and are lowered hit by hit in ViewFightData.
	/// </summary>
	private float _playerHp;

	private float _opponentHp;

	private float _opponentMaxHp;

	public UILabel _attackerName;

	public UILabel _attackedName;

	public UILabel _countdownLabel;

	[SerializeField]
	private UIButton _summaryButton;

	[SerializeField]
	private GameObject _switchButton;

	private FighterData _attacked;

	private FighterData _attacker;

	private Gina _gina;

	public UITextList _textList;

	public UITextList _shortTextList;

	[SerializeField]
	public UITexture _playerAvatarTexture;

	[SerializeField]
	public UITexture _opponentAvatarTexture;

	private FightLogTextGenerator _fightLogTextGenerator;

	[SerializeField]
	private Vector3 _avatarLocalScale;

	[SerializeField]
	private TutorialStep _fightTutorialStep;

	[SerializeField]
	private FightAnimationPanel _fightAnimationPanel;

	[SerializeField]
	private UIPanel _fightLogPanel;

	[SerializeField]
	private UIPanel _fightAnimationMainPanel;

	[SerializeField]
	private PreFightScreenFighterInfo _preFightScreenFighterInfo;

	[SerializeField]
	private UIPanel _fightMainPanel;

	[SerializeField]
	private TweenPosition _showFightAnimationPanelTween;

	[SerializeField]
	private GameObject testObject;

	[SerializeField]
	private UIButton _animButton;

	[SerializeField]
	private UILabel _animButtonLabel;

	/// <summary>
	/// When false, ViewFightData brings the animation panel back after the countdown instead of
	/// leaving the log panel shown.
	/// </summary>
	private bool _logVisible = true;

	[Range(0.5f, 7.5f)]
	[Header("Speeds")]
	public float PreFightScreenDuration = 5f;

	[Header("CountdownAnimation")]
	[SerializeField]
	private Animator _countdownAnimator;

	[SerializeField]
	private int _countdownSpeed;

	/// <summary>
	/// Reset by UpdateView and set once the summary is requested; AnimateLogText checks it on every
	/// character step and, when it is set, shows the whole log at once.
	/// </summary>
	private bool _finished;

	[SerializeField]
	private SoundsList.Sounds _countdownSound;

	[SerializeField]
	private SoundsList.Sounds _fightStartSound;

	[Range(0.5f, 7.5f)]
	[SerializeField]
	private float GotoFightSummaryTimeDuration = 1f;

	[Header("LogScroll")]
	[SerializeField]
	private UIScrollView _logScrollView;

	private MyGrid _logScrollMyGrid;

	[SerializeField]
	private GameObject _logPrefab;

	private IEnumerator _en;

	private bool _pause;

	[SerializeField]
	[Header("Move Animation")]
	private TweenPosition[] _tweensList;

	/// <summary>
	/// In a replay the red and green colours are swapped, the dealt and received totals use the
	/// other fighter's id, and the selected fighter's health is not written back.
	/// </summary>
	public bool _replay;

	public bool logVisible
	{
		get
		{
			return _logVisible;
		}
		set
		{
			_logVisible = value;
		}
	}

	public bool finished
	{
		get
		{
			return _finished;
		}
		set
		{
			_finished = true;
		}
	}

	private void Awake()
	{
		Init();
	}

	private void OnEnable()
	{
		PlayForwardTweens();
	}

	/// <summary>
	/// Called from Awake; UpdateView and the coroutines use the _controller and _gina set here, so
	/// this must run before them.
	/// </summary>
	public void Init()
	{
		_controller = GetComponent<FightScreenController>();
		if (_gina == null)
		{
			_gina = Gina.Instance;
		}
		_countdownLabel.gameObject.SetActive(false);
		if (_logScrollView != null)
		{
			_logScrollMyGrid = _logScrollView.gameObject.GetComponent<MyGrid>();
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Restarts each move tween from its start position, both on enable and on every UpdateView.
	/// </summary>
	private void PlayForwardTweens()
	{
		foreach (TweenPosition obj in _tweensList)
		{
			obj.ResetToBeginning();
			obj.PlayForward();
		}
	}

	private IEnumerator TestEnum()
	{
		int i = 0;
		while (i < 20)
		{
			_pause = true;
			_en = OneSecond();
			StartCoroutine(_en);
			while (_pause)
			{
				yield return new WaitForFixedUpdate();
			}
			i++;
		}
	}

	private IEnumerator OneSecond()
	{
		yield return new WaitForSeconds(1f);
		_pause = false;
	}

	public void OnSwitchToAnimButtonClick()
	{
		ToggleFightLogAnimation();
	}

	public void ToggleFightLogAnimation()
	{
	}

	/// <summary>
	/// True hides the animation main panel (alpha 0) and the animation panel so the log shows;
	/// false shows both again.
	/// </summary>
	public void ShowLogPanel(bool show)
	{
		_fightAnimationMainPanel.alpha = ((!show) ? 1 : 0);
		_fightAnimationPanel.Show(!show);
	}

	public void UpdateAvatars(FighterData fighter1Data, FighterData fighter2Data)
	{
		if (_gina == null)
		{
			_gina = Gina.Instance;
		}
		_gina.SetAvatar(_playerAvatarTexture, fighter1Data, 1024);
		_gina.SetAvatar(_opponentAvatarTexture, fighter2Data, 1024);
	}

	/// <summary>
	/// Waits for the end of the frame so the resize runs after the avatars set earlier in that
	/// frame by UpdateAvatars.
	/// </summary>
	private IEnumerator LateResizeAvatars()
	{
		yield return new WaitForEndOfFrame();
		_gina.ResizeTexture(_playerAvatarTexture, 1f);
		_gina.ResizeTexture(_opponentAvatarTexture, 1f);
	}

	/// <summary>
	/// Resets the screen for a new fight and starts the playback chain. Each bar gets its fighter's
	/// MaxHealth as maximum and its begin health as value.
	/// </summary>
	public override void UpdateView()
	{
		_gina.actualView = this;
		// The summary and anim buttons stay disabled until ViewFightData enables them.
		_summaryButton.isEnabled = false;
		_animButtonLabel.text = "Anim";
		_finished = false;
		FightData fightData = _controller.GetFightData();
		_animButton.isEnabled = false;
		ChangeLog();
		_attacked = fightData.FighterB;
		_attacker = fightData.FighterA;
		_playerHp = fightData.BeginHealthA;
		_opponentHp = fightData.BeginHealthB;
		_attackerName.text = _attacker.Name;
		_attackedName.text = _attacked.Name;
		_opponentHpBar.SetMaxValue(_attacked.MaxHealth);
		_opponentHpBar.SetValue(_opponentHp);
		_playerHpBar.SetMaxValue(_attacker.MaxHealth);
		_playerHpBar.SetValue(_playerHp);
		UpdateAvatars(_attacker, _attacked);
		StartCoroutine(LateResizeAvatars());
		StartCoroutine(_controller.UpdateViewFinished());
		_fightAnimationPanel.SetHpBars(_controller.GetFightData());
		PlayForwardTweens();
		_shortTextList.Clear();
		_textList.Clear();
		StartCoroutine(ViewPreFightScreen());
	}

	public override void OnTutorial(bool display, Tutorial.Tutorials tutorial)
	{
		if (display)
		{
			_fightTutorialStep.PlayTutorial();
		}
		else
		{
			_fightTutorialStep.Close();
		}
	}

	public void countdownSoundEvent()
	{
		_gina.soundManager.Play(_countdownSound);
	}

	[ContextMenu("AddMMADebugLog")]
	public void AddLog()
	{
		NGUITools.AddChild(_logScrollView.gameObject, _logPrefab);
		_logScrollMyGrid.Reposition();
	}

	/// <summary>
	/// Shows the pre-fight stats for PreFightScreenDuration seconds, then starts the fight playback
	/// and switches to the log panel.
	/// </summary>
	public IEnumerator ViewPreFightScreen()
	{
		_preFightScreenFighterInfo.UpdateStats(_controller.GetFightData());
		yield return new WaitForSeconds(PreFightScreenDuration);
		StartCoroutine(ViewFightData(_controller.GetFightData()));
		ShowLogPanel(true);
	}

	/// <summary>
	/// Builds two logs side by side: the full one from the controller's fight log generator and the
	/// short one from its short generator. It also records one HP value per fighter for each hit,
	/// in hit order, which AnimateLogText uses to move the bars.
	/// </summary>
	public IEnumerator ViewFightData(FightData fd)
	{
		string fightTextComplete = string.Empty;
		string shortFightTextComplete = string.Empty;
		List<float> playerHpValues = new List<float>();
		List<float> opponentHpValues = new List<float>();
		_textList.paragraphHistory = 100;
		_textList.scrollValue = 1f;
		_shortTextList.paragraphHistory = 100;
		_shortTextList.scrollValue = 1f;
		_showFightAnimationPanelTween.ResetToBeginning();
		NGUITools.SetActive(_countdownAnimator.gameObject, true);
		_countdownAnimator.Play("Base Layer.CountdownAnimation");
		_countdownAnimator.speed = _countdownSpeed;
		// The two waits of 1.05 / _countdownSpeed seconds cover the countdown animation played at
		// that speed; for example, speed 2 gives 0.525 s each. _countdownSpeed must be above zero.
		yield return new WaitForSeconds(1.05f / _countdownSpeed);
		yield return new WaitForSeconds(1.05f / _countdownSpeed);
		NGUITools.SetActive(_countdownAnimator.gameObject, false);
		_countdownLabel.text = "FIGHT !";
		_fightAnimationPanel.SetFightSummary(-1, "FIGHT!");
		yield return new WaitForSeconds(0.6f);
		_gina.soundManager.PlayLooped(SoundsList.Sounds.FIGHT_CROWD_LOOPED);
		if (!_logVisible)
		{
			ShowLogPanel(false);
		}
		_showFightAnimationPanelTween.PlayForward();
		// ActualTutorial is a flag set; if the FightScreen bit is not yet set, the tutorial step
		// is closed and the bit is recorded.
		if ((_gina.loggedPlayer.ActualTutorial & Tutorial.Tutorials.FightScreen) != Tutorial.Tutorials.FightScreen)
		{
			_fightTutorialStep.Close();
			_gina.tutorial.Set(Tutorial.Tutorials.FightScreen);
		}
		_countdownLabel.gameObject.SetActive(false);
		fightTextComplete = fightTextComplete + "[FF0000]" + Localization.Get("MET_TEXT_FIGHT") + "[FFFFFF]\n";
		shortFightTextComplete = shortFightTextComplete + "[FF0000]" + Localization.Get("MET_TEXT_FIGHT") + "[FFFFFF]\n";
		yield return new WaitForSeconds(0.5f);
		_gina.soundManager.Play(_fightStartSound);
		_animButton.isEnabled = true;
		string logText = string.Empty;
		int _attackerId = _attacker.FighterId;
		int _attackedId = _attacked.FighterId;
		int attacknumber = -1;
		int i = 0;
		while (i < fd.RoundsCount)
		{
			RoundData round = fd.GetRoundByIdx(i);
			logText = "Round: " + (i + 1) + "\n";
			for (int j = 0; j < round.HitsCount; j++)
			{
				HitData hit = round.GetHitByIdx(j);
				if (hit.AttackerId == _attacker.FighterId)
				{
					logText += "\nHit: " + j + " " + _attacker.Name + " hits: " + _attacked.Name + " for: " + hit.Damage + "  Specials: " + hit.Specials;
				}
				else
				{
					logText += "\nHit: " + j + " " + _attacked.Name + " hits: " + _attacker.Name + " for: " + hit.Damage + "  Specials: " + hit.Specials;
				}
			}
			string attacker = _attacked.Name;
			string defender = _attacker.Name;
			string attackerColor = "[FF0000]";
			string defenderColor = "[00FF00]";
			if (fd.League != (int)FightData.FightLeague.UNDERGROUND)
			{
				fightTextComplete += "\n" + Localization.Get("FIGHT_TEXT_ROUND") + " " + (i + 1) + ":";
				shortFightTextComplete += "\n" + Localization.Get("FIGHT_TEXT_ROUND") + " " + (i + 1) + ":";
			}
			for (int j = 0; j < round.HitsCount; j++)
			{
				HitData hit = round.GetHitByIdx(j);
				float damage = hit.Damage;
				// A hit by A lowers B's health, clamped at 0. A is coloured green and B red, and
				// _replay swaps the two colours.
				if (hit.AttackerId == _attackerId)
				{
					attacker = _attacker.Name;
					defender = _attacked.Name;
					attackerColor = ((!_replay) ? "[00FF00]" : "[FF0000]");
					defenderColor = ((!_replay) ? "[FF0000]" : "[00FF00]");
					_opponentHp -= damage;
					if (_opponentHp < 0f)
					{
						_opponentHp = 0f;
					}
				}
				else
				{
					// Any other attacker id counts as a hit by B and lowers A's health in the same
					// way.
					attacker = _attacked.Name;
					defender = _attacker.Name;
					attackerColor = ((!_replay) ? "[FF0000]" : "[00FF00]");
					defenderColor = ((!_replay) ? "[00FF00]" : "[FF0000]");
					_playerHp -= damage;
					if (_playerHp < 0f)
					{
						_playerHp = 0f;
					}
				}
				bool lastHit = false;
				// Only the last hit of the last round is flagged; with 3 rounds of 4 hits, that is
				// i = 2, j = 3.
				if (i == fd.RoundsCount - 1 && j == round.HitsCount - 1)
				{
					lastHit = true;
				}
				string what = string.Empty;
				string where = string.Empty;
				bool onTheGround = hit.OnTheGround;
				string hitText = _controller.GetFightLogTextGenerator().GetHitLogText(hit, onTheGround, attacker, defender, attackerColor, defenderColor, lastHit, (FightData.FightResult)fd.Result, ref what, ref where);
				string roundText = string.Empty;
				// Underground fights number hits across all rounds and get no round headers.
				// attacknumber starts at -1, so rounds of 3 and 2 hits give 0 to 4. Other leagues
				// restart at j each round, giving 0, 1, 2 then 0, 1.
				if (fd.League == (int)FightData.FightLeague.UNDERGROUND)
				{
					attacknumber++;
				}
				else
				{
					attacknumber = j;
				}
				string shortRoundText = _controller.GetShortFightLogTextGenerator().GetHitLogText(attacknumber, hit, onTheGround, hit.AttackerId == _attackerId, attackerColor, attacker);
				roundText = hitText;
				fightTextComplete = fightTextComplete + "\n" + hitText + "\n";
				shortFightTextComplete = shortFightTextComplete + "\n" + shortRoundText + "\n";
				// Each list gets one entry per hit, taken after that hit's damage, so index n
				// holds both health values after hit n.
				opponentHpValues.Add(_opponentHp);
				playerHpValues.Add(_playerHp);
			}
			HitData myHit2 = round.GetHitByIdx(round.HitsCount - 1);
			i++;
		}
		// Totals are told from the player's side: "dealt" uses A's id, and in a replay the two ids
		// swap.
		fightTextComplete = fightTextComplete + "\n" + Localization.Get("FIGHT_TEXT_YOU_DEALT") + " : [00FF00]" + (int)fd.CountTotalDamage((!_replay) ? _attackerId : _attackedId) + "[FFFFFF] " + Localization.Get("FIGHT_TEXT_DAMAGE");
		fightTextComplete = fightTextComplete + "\n" + Localization.Get("FIGHT_TEXT_YOU_RECEIVED") + ": [FF0000]" + (int)fd.CountTotalDamage((!_replay) ? _attackedId : _attackerId) + "[FFFFFF] " + Localization.Get("FIGHT_TEXT_DAMAGE") + "\n";
		shortFightTextComplete = shortFightTextComplete + "\n" + Localization.Get("FIGHT_TEXT_YOU_DEALT") + " : [00FF00]" + (int)fd.CountTotalDamage((!_replay) ? _attackerId : _attackedId) + "[FFFFFF] " + Localization.Get("FIGHT_TEXT_DAMAGE");
		shortFightTextComplete = shortFightTextComplete + "\n" + Localization.Get("FIGHT_TEXT_YOU_RECEIVED") + ": [FF0000]" + (int)fd.CountTotalDamage((!_replay) ? _attackedId : _attackerId) + "[FFFFFF] " + Localization.Get("FIGHT_TEXT_DAMAGE") + "\n";
		// A draw is checked before WinnerId; otherwise the winner's line gets the colour that
		// fighter's hits used.
		if (fd.Result == (int)FightData.FightResult.DRAW)
		{
			fightTextComplete = fightTextComplete + "\n" + Localization.Get("FIGHT_TEXT_DRAW");
			shortFightTextComplete = shortFightTextComplete + "\n" + Localization.Get("FIGHT_TEXT_DRAW");
			_fightAnimationPanel.SetFightSummary(fd.Result, Localization.Get("FIGHT_TEXT_DRAW"));
		}
		else if (fd.WinnerId == _attackerId)
		{
			fightTextComplete += "\n" + ((!_replay) ? "[00FF00]" : "[FF0000]") + _attacker.Name + " " + Localization.Get("FIGHT_TEXT_WIN") + " " + FightResultToString((FightData.FightResult)fd.Result) + "[FFFFFF]";
			shortFightTextComplete += "\n" + ((!_replay) ? "[00FF00]" : "[FF0000]") + _attacker.Name + " " + Localization.Get("FIGHT_TEXT_WIN") + " " + FightResultToString((FightData.FightResult)fd.Result) + "[FFFFFF]";
			_fightAnimationPanel.SetFightSummary(fd.Result, _attacker.Name);
		}
		else
		{
			fightTextComplete += "\n" + ((!_replay) ? "[FF0000]" : "[00FF00]") + _attacked.Name + " " + Localization.Get("FIGHT_TEXT_WIN") + " " + FightResultToString((FightData.FightResult)fd.Result) + "[FFFFFF]";
			shortFightTextComplete += "\n" + ((!_replay) ? "[FF0000]" : "[00FF00]") + _attacked.Name + " " + Localization.Get("FIGHT_TEXT_WIN") + " " + FightResultToString((FightData.FightResult)fd.Result) + "[FFFFFF]";
			_fightAnimationPanel.SetFightSummary(fd.Result, _attacked.Name);
		}
		// Only the list matching IsShortLog is typed out; ChangeLog uses the same flag to make
		// that list visible.
		if (!_gina.IsShortLog)
		{
			StartCoroutine(AnimateLogText(fightTextComplete, _textList, playerHpValues, opponentHpValues));
		}
		else
		{
			StartCoroutine(AnimateLogText(shortFightTextComplete, _shortTextList, playerHpValues, opponentHpValues));
		}
		// Enabled as soon as the typing starts, without waiting for it to finish.
		_summaryButton.isEnabled = true;
	}

	/// <summary>
	/// Any result not listed falls back to the TKO text.
	/// </summary>
	private string FightResultToString(FightData.FightResult result)
	{
		switch (result)
		{
		case FightData.FightResult.KO:
			return Localization.Get("FIGHT_TEXT_KO");
		case FightData.FightResult.TKO:
			return Localization.Get("FIGHT_TEXT_TKO");
		case FightData.FightResult.SUBMISSION:
			return Localization.Get("FIGHT_TEXT_SUBMISSION");
		case FightData.FightResult.DRAW:
			return Localization.Get("FIGHT_TEXT_DRAW");
		case FightData.FightResult.DECISSION:
			return Localization.Get("FIGHT_TEXT_DEC");
		default:
			return Localization.Get("FIGHT_TEXT_TKO");
		}
	}

	/// <summary>
	/// Types the log one character every 0.04 s, with 0.2 s after each line. Each step redraws the
	/// list from at most 12 earlier lines plus the current one.
	/// </summary>
	public IEnumerator AnimateLogText(string text, UITextList list, List<float> playerHpValues, List<float> opponentHpValues)
	{
		list.Clear();
		int hpIndex = 0;
		int buffor = 0;
		string[] strings = text.Split('\n');
		for (int j = 0; j < strings.Length; j++)
		{
			if (j > 12)
			{
				buffor = j - 12;
			}
			for (int i = 0; i < strings[j].Length; i++)
			{
				list.Clear();
				for (int z = buffor; z < j; z++)
				{
					list.Add(strings[z]);
				}
				// s1 is the revealed prefix. On reaching '[', it jumps 7 more characters so an
				// 8-character colour tag such as [FF0000] appears whole instead of as partial
				// markup.
				string s1 = strings[j].Substring(0, i + 1);
				if (s1[s1.Length - 1] == '[')
				{
					i += 7;
					s1 = strings[j].Substring(0, i + 1);
				}
				// A '#' is a hit marker. It is removed from the line for good, and the bars move
				// to the next recorded health values, so the markers must not outnumber the
				// entries in the HP lists.
				if (s1[s1.Length - 1] == '#')
				{
					strings[j] = strings[j].Remove(s1.Length - 1, 1);
					if (i + 1 <= strings[j].Length)
					{
						s1 = strings[j].Substring(0, i + 1);
					}
					else
					{
						s1 = strings[j].Substring(0, i);
					}
					_opponentHpBar.SetValue(opponentHpValues[hpIndex]);
					_playerHpBar.SetValue(playerHpValues[hpIndex]);
					hpIndex++;
				}
				string temp = string.Empty;
				if (i + 1 <= strings[j].Length)
				{
					temp = strings[j].Substring(i + 1, strings[j].Length - (i + 1));
				}
				// s2 collects the unrevealed rest of the line after this tag. It drops 8-character
				// tags, and it drops each '#' together with the character after it.
				string s2 = "[11000000]";
				for (int k = 0; k < temp.Length; k++)
				{
					if (temp[k] == '[')
					{
						k += 7;
					}
					else if (temp[k] == '#')
					{
						k++;
					}
					else
					{
						s2 += temp[k];
					}
				}
				list.Add(s1 + s2);
				list.scrollValue = 1f;
				// A skip through SetFinished shows every line with the remaining '#' markers
				// turned into spaces, sets the bars to the last recorded values and stops.
				if (_finished)
				{
					list.Clear();
					for (int z = 0; z < strings.Length; z++)
					{
						strings[z] = strings[z].Replace('#', ' ');
						list.Add(strings[z]);
					}
					_opponentHpBar.SetValue(opponentHpValues[opponentHpValues.Count - 1]);
					_playerHpBar.SetValue(playerHpValues[playerHpValues.Count - 1]);
					yield break;
				}
				yield return new WaitForSeconds(0.04f);
			}
			yield return new WaitForSeconds(0.2f);
		}
		// At the normal end, markers in the typed lines are already removed. The crowd loop stops
		// and, outside a replay, the player's final health is stored on the selected fighter.
		list.Clear();
		for (int z = 0; z < strings.Length; z++)
		{
			list.Add(strings[z]);
		}
		_gina.soundManager.StopLoopSound();
		_animButtonLabel.text = "Summary";
		if (!_replay)
		{
			_gina.selectedFighter.Health = _playerHp;
		}
		// Waits GotoFightSummaryTimeDuration before asking for the summary, unless a skip already
		// did.
		if (!_finished)
		{
			yield return new WaitForSeconds(GotoFightSummaryTimeDuration);
			StartCoroutine(DelayedToggleFightLogAnimation());
		}
	}

	/// <summary>
	/// Waits for two frame ends and checks _finished again, so a SetFinished call during the delay
	/// does not send the controller to the summary a second time.
	/// </summary>
	private IEnumerator DelayedToggleFightLogAnimation()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (!_finished)
		{
			_finished = true;
			_controller.GoToFightSummary(true);
		}
	}

	/// <summary>
	/// Clearing the avatar texture references first lets UnloadUnusedAssets free those textures.
	/// </summary>
	private void OnDisable()
	{
		_playerAvatarTexture.mainTexture = null;
		_opponentAvatarTexture.mainTexture = null;
		Resources.UnloadUnusedAssets();
	}

	public void ChangeLog()
	{
		_textList.gameObject.GetComponent<UILabel>().alpha = ((!Gina.Instance.IsShortLog) ? 1 : 0);
		_shortTextList.gameObject.GetComponent<UILabel>().alpha = ((!Gina.Instance.IsShortLog) ? 0 : 1);
	}

	/// <summary>
	/// The first call goes to the summary and stops the crowd loop; later calls only keep _finished
	/// set. Setting _finished also makes AnimateLogText show the full log on its next step.
	/// </summary>
	public void SetFinished()
	{
		if (!_finished)
		{
			_controller.GoToFightSummary(true);
			StopFightSound();
		}
		_finished = true;
	}

	public void StopFightSound()
	{
		_gina.soundManager.StopLoopSound();
	}
}
