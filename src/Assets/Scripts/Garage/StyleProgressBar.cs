/*
 * Shows a style value as a progress-bar fill scaled against a fixed maximum, and keeps the
 * attribute that the bar stands for.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class StyleProgressBar : MonoBehaviour
{
    /// <summary>
    /// SetValue divides by this value, so an input of 500 fills half the bar.
    /// </summary>
    const float maxProgressBarValue = 1000;

    public UIProgressBar _progressBar;
    public UISprite _icon;
    
    public BaseAttribsHandlerData _attribute;
    
    // Use this for initialization
    void Start()
    {
	    // With no icon assigned, hides the first UISprite found on this object or its children.
	    if ( _icon == null )
	    {
			this.GetComponentInChildren<UISprite>().gameObject.SetActive(false);    
	    }
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetValue(float value)
    {	
        _progressBar.value = value/maxProgressBarValue;
    }

    public BaseAttribsHandlerData GetAttribute()
    {
        return _attribute;
    }
}
