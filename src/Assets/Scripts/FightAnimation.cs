/*
 * Forwards hit and finish animation events to the animationHit and animationEnd delegates that
 * other code assigns; each event method does nothing while its delegate is null.
 */
using UnityEngine;

public class FightAnimation : MonoBehaviour {
	public AnimationEvents animEvents;
	public ParticleSystem particle;
	public Animator animator;
	public FightAnimationEvent animationHit;
	public FightAnimationEvent animationEnd;

	public delegate void FightAnimationEvent();

	void Start () {
	}

	void Update () {
	}

	public void AnimationHitEvent() {
		if(animationHit != null) {
			animationHit();
		}
	}

	public void AnimationFinishEvent() {
		if(animationEnd != null) {
			animationEnd();
		}
	}
}
