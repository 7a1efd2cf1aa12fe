using UnityEngine;
using com.gardedex.mma.shared.data;

/// <summary>
/// Keeps inspector references to the style scroll and its centering helper.
/// </summary>
public class StyleSelectionPanelTrue : MonoBehaviour {

    [SerializeField]
    private ScrollViewScaleCenteredChild _scaleCenteredChild;

    [SerializeField]
    private GameObject StyleScroll;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetStylesData()
    {
        
    }
}
