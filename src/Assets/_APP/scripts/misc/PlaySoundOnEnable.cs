/*
 * Plays the _enableClip sound each time this object is enabled and the _disableClip sound each
 * time it is disabled, through Gina's shared sound manager.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour
{
    public SoundsList.Sounds _enableClip;
    public SoundsList.Sounds _disableClip;

    private void OnEnable()
    {
        Gina.Instance.soundManager.Play(_enableClip);
    }

    private void OnDisable()
    {
        Gina.Instance.soundManager.Play(_disableClip);
    }
}
