/*
 * Plays the inspector-chosen sound through the sound manager of the Gina instance cached in Awake.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour 
{
	private Gina _gina;

	[SerializeField]
	private SoundsList.Sounds _Sound;

	void Awake () 
	{
		_gina = Gina.GetInstance();
	}

	public void playAssignedSound()
	{
		_gina.soundManager.Play(_Sound);
	}
}
