/*
 * Puts the particle system's renderer on the Foreground sorting layer at _sortingOrder, 3001 by
 * default, so it draws above renderers ordered lower.
 */
using UnityEngine;

public class FightAnimationParticle : MonoBehaviour {

    [SerializeField]
    private int _sortingOrder = 3001;

	void Start () {

        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Foreground";
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = _sortingOrder;
	}
	
	void Update () {

	}

    public void RenderToTexture()
    {
    }
}
