/*
 * Shows a tutorial panel and closes it on its own after a fixed delay. PlayTutorial and
 * PlayTutorialOnce reset the closed flag, notify the main scene, initialise, show the panel and
 * activate this object. When FadeInOut is set, the panel's alpha starts at 0 and fades in. A
 * coroutine cannot start on an inactive object, so if this object is still inactive in the
 * hierarchy, the activated flag defers the timer to the next OnEnable. LateClose waits the given
 * seconds and then calls Close.
 */
using System.Collections;
using UnityEngine;

internal class TimeRelatedTutorialStep : TutorialStep
{

	[Header("Close Time")]
	public float TutorialDuration = 2.5f;

    /// <summary>
    /// Set when a play request arrives while this object is inactive in the hierarchy; the next
    /// OnEnable consumes and clears it.
    /// </summary>
    private bool activated = false;

	private void OnEnable()
	{
        base.OnEnable();

        if ( activated ) 
        {
            // Cleared first so that a later re-enable does not start a second close timer.
            activated = false;
            if ( _tutorialPanel == null )
            {
                // Takes the first UIPanel among the children, inactive ones included, and throws
                // if there is none.
                _tutorialPanel = GetComponentsInChildren<UIPanel>(true)[0].transform;
            }
            if ( FadeInOut )
            {
                TweenAlpha.Begin(_tutorialPanel.gameObject, fadeInDuration, 1);
                // On this deferred path the wait also covers the fade-out, for example 2.5 s plus
                // fadeOutDuration.
                StartCoroutine(LateClose( TutorialDuration + fadeOutDuration ));
            }
            else
            {
                StartCoroutine(LateClose(TutorialDuration));
            }
        }
	}

    [ContextMenu("Play")]
    public override void PlayTutorial()
    {
        _closed = false;
        InformMainScene(true);
        Init(null);

        if (FadeInOut)
        {
            // Alpha starts at 0 so that the tween to 1 is a visible fade-in.
            _tutorialPanel.GetComponent<UIPanel>().alpha = 0;
            NGUITools.SetActive(_tutorialPanel.gameObject, true);
            TweenAlpha.Begin(_tutorialPanel.gameObject, fadeInDuration, 1);
        }
        else
        {
            NGUITools.SetActive(_tutorialPanel.gameObject, true);
        }
        gameObject.SetActive(true);

        // Stays false while a parent is inactive, even after SetActive(true) on this object.
        if ( gameObject.activeInHierarchy )
        {
            StartCoroutine(LateClose(TutorialDuration));
        }
        else
        {
            activated = true;
        }       
    }

    public override void PlayTutorialOnce()
    {
        // Does nothing once _alreadyPlayed is true; otherwise runs the same steps as PlayTutorial.
        if (!_alreadyPlayed)
        {
            _closed = false;
            InformMainScene(true);
            Init(null);

            if (FadeInOut)
            {
                _tutorialPanel.GetComponent<UIPanel>().alpha = 0;
                NGUITools.SetActive(_tutorialPanel.gameObject, true);
                TweenAlpha.Begin(_tutorialPanel.gameObject, fadeInDuration, 1);
            }
            else
            {
                NGUITools.SetActive(_tutorialPanel.gameObject, true);
            }
            gameObject.SetActive(true);

            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(LateClose(TutorialDuration));
            }
            else
            {
                activated = true;
            }
        }
    }

	protected IEnumerator LateClose(float delay)
	{
		yield return new WaitForSeconds(delay);
		Close();
	}

}
