using UnityEngine;

public class HideMobileKeyboard : MonoBehaviour {

	// Use this for initialization
	private void Awake () {
        // Set again on click, since hideInput is a shared static setting.
        TouchScreenKeyboard.hideInput = true;
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

    public void OnClick() {
        TouchScreenKeyboard.hideInput = true;
    }
}
