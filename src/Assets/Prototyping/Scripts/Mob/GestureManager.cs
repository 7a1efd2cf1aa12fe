/*
 * Holds click state and a login screen reference. Its Unity callbacks and drag handler contain no
 * code, and GetMainGameViewSize always returns a zero vector.
 */
using UnityEngine;

public class GestureManager : MonoBehaviour 
{
	private string _MMADebugClickInfo;

	private UICamera.MouseOrTouch _click;

	private bool _released;

	public StartScreenView loginScreen;

	void Start () 
	{
	
	}

	void Update () 
	{
		
	}

	void LateUpdate()
	{
	}

	public void OnDragEnd()
	{
	}
	
	public static Vector2 GetMainGameViewSize()
	{
		return Vector2.zero;
	}
}
