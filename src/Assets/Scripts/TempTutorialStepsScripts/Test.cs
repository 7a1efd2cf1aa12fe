/*
 * Component with empty OnEnable and OnDisable handlers, so it does nothing.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    public void OnEnable()
    {
    }

	public void OnDisable()
    {
	}
}
