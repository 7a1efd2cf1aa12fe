/*
 * Plays optional sounds for the UISlider on the same object: one on each value change and one when
 * a drag ends, each gated by its own inspector flag.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]

public class SliderPlaySound : UIPlaySound
{
    [SerializeField] [Header("ON CLICK")] private bool playOnClick = false;
    [SerializeField] private SoundsList.Sounds _OnClickClip;

    [SerializeField] [Header("ON RELEASE")] private bool playOnRelease = false;
    [SerializeField] private SoundsList.Sounds _OnReleaseClip;


    private UISlider _slider;

    void Awake ()
    {
        _slider = GetComponent<UISlider>();
        // Both handlers are registered once in Awake, and the flags are checked at play time, so
        // toggling them later takes effect without registering again.
        _slider.onDragFinished += PlayReleaseSound;
        _slider.onChange.Add(new EventDelegate(PlayClickSound));
    }

    public void PlayReleaseSound()
    {
        if (playOnRelease == true)
        {
            Gina.Instance.soundManager.Play(_OnReleaseClip);
        }
    }

    public void PlayClickSound()
    {
        if (playOnClick == true)
        {
            Gina.Instance.soundManager.Play(_OnClickClip);
        }
    }
}
