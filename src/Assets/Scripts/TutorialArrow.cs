/*
 * Places, rotates and stretches an NGUI widget so that it runs from start to end, redoing this
 * each time the object is enabled.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour {

    public Transform start;
    public Transform end;

    public TutorialArrow(Transform start, Transform end)
    {
        this.start = start;
        this.end = end;
    }

    void Start ()
    {
    
	}
	
	void Update ()
    {

	}

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        NGUITools.SetActive(this.gameObject, true);

        Transform myTransform = this.transform;
        UIWidget widget = myTransform.GetComponent<UIWidget>();

        if (start != null && end != null && widget != null)
        {
            if (widget.pivot == UIWidget.Pivot.Center)
            {
                // A centred pivot needs the midpoint: start (0,0,0) and end (2,2,0) give (1,1,0),
                // with right becoming (0.707,0.707,0).
                myTransform.position = (start.position + end.position) / 2f;
            }
            else
            {
                myTransform.position = (start.position);
            }

            myTransform.right = (end.position - start.position).normalized;

            // The left edge is anchored to the middle of start and the right edge to the middle of
            // end.
            widget.leftAnchor.Set(start, 0.5f, 0f);
            widget.rightAnchor.Set(end, 0.5f, 0f);
            widget.ResetAndUpdateAnchors();
        }
    }
}
