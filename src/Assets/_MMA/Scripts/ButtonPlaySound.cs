/*
 * Plays a button sound through the game's sound manager at the trigger set in UIPlaySound. It
 * picks the active or inactive clip by whether the UIButton on the same object is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ButtonPlaySound : UIPlaySound
{
    public SoundsList.Sounds _activeButtonClip;
    public SoundsList.Sounds _inactiveButtonClip;
    private UIButton _button;
    bool isOver;
    void Awake()
    {
        _button = this.GetComponent<UIButton>();
    }

    void Update()
    {

    }
    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            PlayButtonClickSound();
        }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            // With the OnPress trigger, a repeated report of the same pressed state plays nothing.
            if (isOver == isPressed) return;
            isOver = isPressed;
        }

        if (enabled)
        {
            if ((isPressed && trigger == Trigger.OnPress) ||
                (!isPressed && trigger == Trigger.OnRelease))
            {
                PlayButtonClickSound();
            }
        }
    }

    public void PlayButtonClickSound()
    {
        if (_button.isEnabled)
        {
            Gina.Instance.soundManager.Play(_activeButtonClip);
        }
        else
        {
            Gina.Instance.soundManager.Play(_inactiveButtonClip);
        }
    }
}
