/*
 * Shows or hides the left and right arrows according to whether the scroll view has children
 * before or after its centered one, rechecking at start and on every scroll change.
 */
using UnityEngine;
using System.Collections;

public class ArrowButtonsController : MonoBehaviour {

    public GameObject LeftArrow;
    public GameObject RightArrow;
    public ScrollViewScaleCenteredChild ScrollView;

	void Start () {

        CheckDirection();

        ScrollView.onChange += CheckDirection;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void CheckDirection()
    {
        StartCoroutine(LateCheckDirection());
    }

    public IEnumerator LateCheckDirection()
    {
        // Reads the scroll state only after the frame ends, once centering has settled.
        yield return new WaitForEndOfFrame();

        NGUITools.SetActive(LeftArrow,ScrollView.CheckBefore());
        NGUITools.SetActive(RightArrow, ScrollView.CheckNext());
    }
}
