/*
 * Wires the boosters screen: Init fetches and initialises the BoostersScreenView on this object,
 * SetData refreshes it, and the OK button deactivates the object.
 */
using UnityEngine;

public class BoostersScreenController : Controller
{
	private BoostersScreenView _view;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	public override BoostersScreenView GetView()
	{
		return _view;
	}

	public void Init(ApplicationController app)
	{
		base.Init(app);
		_view = GetComponent<BoostersScreenView>();
		_view.Init();
	}

	internal void SetData()
	{
		_view.UpdateView();
	}

	public void OnOkButtonClick()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
}
