/*
 * Relays animation events to the handlers assigned to animationHit and animationEnd. When no
 * handler is assigned, the event is ignored.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {
    public delegate void FightAnimationEvent();
    public FightAnimationEvent animationHit;
    public FightAnimationEvent animationEnd;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AnimationHitEvent()
    {
        if(animationHit != null)
        {
            animationHit();
        }
    }
    public void AnimationFinishEvent()
    {
        if (animationEnd != null)
        {
            animationEnd();
        }
    }
}
