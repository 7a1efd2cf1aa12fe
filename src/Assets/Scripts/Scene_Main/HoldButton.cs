/*
 * A UIButton that, once held for _timeToHold seconds, raises onHold every frame until release and
 * suppresses the click that follows a hold. OnPress starts the timer coroutine and Update fires
 * the hold events. Release cancels the pending timer and clears the hold flag only at the end of
 * the frame, so OnClick still sees it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoldButton : UIButton
{

    private bool _isHold;
    private bool _isPressed;

    [SerializeField]
    public float _timeToHold = .5f;


    public List<EventDelegate> onHold = new List<EventDelegate>();

    // Update is called once per frame
    private void Update()
    {
        if (_isHold)
        {
            OnHold();
        }
    }

    protected override void OnPress(bool isPressed)
    {

        if (isPressed)
        {
            _isHold = false;
            StartCoroutine(LateOnHold(_timeToHold));
        }
        else
        {
            // Stopping coroutines cancels a timer that has not fired yet, so a short tap never
            // sets _isHold.
            StopAllCoroutines();
			StartCoroutine(TurnOffOnHold());
        }

        base.OnPress(isPressed);

    }
	private IEnumerator TurnOffOnHold()
    {
        yield return new WaitForEndOfFrame();
		_isHold = false;
    }

    protected override void OnClick()
    {
        // The current check blocks re-entry while onClick runs.
        if (current == null && isEnabled && !_isHold)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    private IEnumerator LateOnHold(float time)
    {
        yield return new WaitForSeconds(time);
        _isHold = true;
    }

    private void OnHold()
    {
        EventDelegate.Execute(onHold);
    }

}
