using UnityEngine;

public class TempLockitChanger : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Editor context-menu action that uppercases the key of every UILocalize found by
    /// FindObjectsOfType. ToUpper uses the current culture.
    /// </summary>
    [ContextMenu("All Localize to Upper Case")]
    public void LocalizeKeysToUpperCase()
    {
        UILocalize[] localizeObjects = FindObjectsOfType<UILocalize>();

        for (int i = 0; i < localizeObjects.Length; ++i )
        {
            localizeObjects[i].key = localizeObjects[i].key.ToUpper();
        }
    }
}
