/*
 * Drives a spinning wait indicator. Awake hides it, PlayIndicator shows the sprite and enables its
 * rotation tween, and StopIndicator switches both off.
 */
using UnityEngine;


[RequireComponent(typeof(TweenRotation))]
public class WaitingIndicatorController : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private TweenRotation _tweenRotation;
    [SerializeField]
    private UISprite _sprite;
    #endregion

    #region Methods

    void Awake()
    {
        Init();
        StopIndicator();     
    }

    private void Init()
    {
        if (_tweenRotation == null)
            _tweenRotation = gameObject.GetComponent<TweenRotation>();
        if (_sprite == null)
            _sprite = gameObject.GetComponent<UISprite>();
    }

    public void PlayIndicator()
    {
        CheckInsideVariables();
        _sprite.enabled = true;
        _tweenRotation.enabled = true;
    }

    public void StopIndicator()
    {
        _tweenRotation.enabled = false;
        _sprite.enabled = false;
    }

    /// <summary>
    /// Runs the component lookup again if either reference is missing.
    /// </summary>
    private void CheckInsideVariables()
    {
        if (_sprite == null || _tweenRotation == null)
        {
            Init();
        }
    }

    #endregion
}
