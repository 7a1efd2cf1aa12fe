/*
 * Controls the transition panel through its TransitionPanelScreenView. Init finds that view among
 * the parent's children, so Init must run before any other method.
 */
using UnityEngine;

public class TransitionPanelScreenController : Controller {
	// View of this screen. It represents how we actually show screen to user 
	private TransitionPanelScreenView _view;
	bool _dataLoadingFinished = false;
	public bool isDataLoadingFinished{
		get{
			return _dataLoadingFinished;
		}
		set{
			_dataLoadingFinished = value;
		}
	}
	void Start () {
	}	
	

	public override View GetView() {
		return _view;
	}

	// Init controller
	public void Init(ApplicationController appController) {
		base.Init(appController);
		// Takes the first view found, inactive ones included; if none is found, indexing throws
		// IndexOutOfRangeException.
		_view  = gameObject.transform.parent.GetComponentsInChildren<TransitionPanelScreenView>(true)[0];
		_view.SetInitialTweenPosition();
	}
	private void Update(){
	}
	
	/// <summary>
	/// Opens the panel if its opening hasn't finished; otherwise it runs the view's finish handling
	/// again directly.
	/// </summary>
	public void SetData(GameObject go){
		isDataLoadingFinished = false;
		if(!_view.isAnimationFinished){
			_view.PlayForward();
		}else{
			_view.OnFinished();
		}
	}
	public void Play(){
		_view.PlayForward();
	}
	public void Close(){
		_view.PlayBackwards();
	}
	public void SetMethodToCall(TransitionPanelScreenView.CloseFinish method){
		_view.methodToCall = method;
	}
}
