/*
 * Moves a custom scroll pad along its background track in step with the NGUI progress bar on the
 * same object, and hides the pad and track when the child label already fits inside the panel's
 * view.
 */
using UnityEngine;

public class ScrollPad : MonoBehaviour {

	[SerializeField]
	private UISprite _pad;
	[SerializeField]
	private UISprite _background;

	private UIProgressBar _progressBar;

	public ScrollState _myState;

	public enum ScrollState
	{
		DragStart, //0
		DragEnd, //1
		Moving, //2
		MoveStoped //3
	}

	// Use this for initialization
	void Awake () {
		Init();
	}
	
	void Init()
	{
		_progressBar = gameObject.GetComponent<UIProgressBar>();
		// Every change of the progress bar value repositions the pad through OnChange.
		_progressBar.onChange.Add(new EventDelegate(OnChange));

		UILabel text = gameObject.GetComponentInChildren<UILabel>();
		UIPanel clipPanel = GetComponent<UIPanel>();

		// Assumes a UIPanel on this object. A label shorter than the view needs no scrolling, so
		// the pad is hidden and no further setup runs.
		if(text != null && text.height < clipPanel.GetViewSize().y)
		{
			NGUITools.SetActive(_pad.gameObject, false);
			NGUITools.SetActive(_background.gameObject, false);
			return;
		}
		NGUITools.SetActive(_pad.gameObject, true);
		NGUITools.SetActive(_background.gameObject, true);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnChange()
	{
		// Worked example: background 200, pad 40, value 0.5 gives a top anchor of -80. Value 0
		// keeps the pad at the top and value 1 puts it at -160, flush with the bottom.
		_pad.topAnchor.absolute = -(int)((_background.height - _pad.height)*_progressBar.value);
	
	}

}
