/*
 * Base for screen controllers: Init keeps the application controller and deactivates; SetActive
 * records the flag and forwards it to GetView's view, if any.
 */
using UnityEngine;

public abstract class Controller : MonoBehaviour
{
	protected ApplicationController _app;
	protected bool _active;
	
	public void Init(ApplicationController appController)
	{
			_app = appController;
			SetActive(false);
	}
	
	public virtual void SetActive(bool active)
	{
		_active = active;
		View v = GetView();
		if (v != null)
		{
			v.SetActive(active);
		}

	}
	public abstract View GetView () ;
}
