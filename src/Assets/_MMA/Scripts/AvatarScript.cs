using UnityEngine;

/// <summary>
/// Every member is empty, so attaching it adds no behaviour.
/// </summary>
public class AvatarScript : MonoBehaviour 
{
	public AvatarScript()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnClick()
	{
	}
}
