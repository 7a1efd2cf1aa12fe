using UnityEngine;

public class DoubleSideAnchor : MonoBehaviour {
	/// <summary>
	/// Both anchors are only serialized references assigned in the Inspector.
	/// </summary>
	[SerializeField]
	private GameObject _topAnchor;
	[SerializeField]
	private GameObject _bottomAnchor;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
