/*
 * Holds the effect and music volumes, read from PlayerPrefs on Awake and clamped to 0..1 when set
 * through the properties. It also tracks the current one-shot sound, the looped sound and the
 * music, together with the clip loaded for each. A clip is found by looking the sound up in the
 * serialized SoundsList and loading that name from the Sounds/ resources folder.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	private const string SOUNDS_PATH = "Sounds/";

	[SerializeField]
	private SoundsList _soundsList;

	private float _sfxVolume = 1f;
	private float _musicVolume = 1f;

	private SoundsList.Sounds _sound = SoundsList.Sounds.NONE;
	private SoundsList.Sounds _loopSound = SoundsList.Sounds.NONE;
	private SoundsList.Sounds _music = SoundsList.Sounds.NONE;
	private AudioClip _soundClip;
	private AudioClip _loopClip;
	private AudioClip _musicClip;

	public float sfxVolume
	{
		get { return _sfxVolume; }
		set { _sfxVolume = Mathf.Clamp(value, 0f, 1f); }
	}

	public float musicVolume
	{
		get { return _musicVolume; }
		set { _musicVolume = Mathf.Clamp(value, 0f, 1f); }
	}

	void Awake () 
	{
		// The saved values are written straight to the fields and bypass the clamping setters. A
		// missing key gives full volume, 1.
		_sfxVolume = PlayerPrefs.GetFloat("SFXVOLUME", 1f);
		_musicVolume = PlayerPrefs.GetFloat("MUSICVOLUME", 1f);
	}

	public void Play(SoundsList.Sounds sound)
	{
		// Play(NONE) returns early and keeps the current sound. PlayLooped has no such check and
		// looks NONE up like any other sound.
		if (sound == SoundsList.Sounds.NONE)
			return;
		_sound = sound;
		_soundClip = LoadClip(sound);
	}

	public void PlayLooped(SoundsList.Sounds sound)
	{
		_loopSound = sound;
		_loopClip = LoadClip(sound);
	}

	public void StopLoopSound()
	{
		_loopSound = SoundsList.Sounds.NONE;
		_loopClip = null;
	}

	public void StartBackgroundMusic()
	{
		_music = SoundsList.Sounds.AMBIENT_LOOPED_01;
		_musicClip = LoadClip(_music);
	}

	private AudioClip LoadClip(SoundsList.Sounds sound)
	{
		string clipName;
		// Returns null when no list is assigned or when the sound has no entry in the list.
		if (_soundsList == null || !_soundsList.sounds.TryGetValue(sound, out clipName))
			return null;
		return Resources.Load(SOUNDS_PATH + clipName, typeof(AudioClip)) as AudioClip;
	}
}
