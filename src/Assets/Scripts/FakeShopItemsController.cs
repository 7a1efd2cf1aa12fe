/*
 * Limits shop items to an allow-list of ids and can later re-enable them all, working on every tab
 * panel of the ShopScreenView on the same GameObject, which Awake fetches. buttonsDeactivated
 * records which of the two calls ran last.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class FakeShopItemsController : MonoBehaviour {

    [SerializeField]
    private Tab _tab;
    [SerializeField]
    private int[] _allowedItemIds;

    private ShopScreenView _view;

    public bool buttonsDeactivated = false;
    
    void Awake () {
        _view = this.gameObject.GetComponent<ShopScreenView>();
    }
	
	void Update () {
	
	}

   /// <summary>
   /// Each child of every tab panel must carry an ItemBar and a UIButton. Items whose GetItemId is
   /// missing from _allowedItemIds get their button disabled, so an empty list disables every item.
   /// </summary>
   public void DeactivateShopItems() {
        foreach(Tab tab in _view._tabsByCategoryId.Values) {
            for(int i = 0; i < tab.panelToActivate.transform.childCount; i++) {
                Transform child =  tab.panelToActivate.transform.GetChild(i);
				ItemBar itemBar = child.GetComponent<ItemBar>();
                bool isAllowed = false;
                foreach(int id in _allowedItemIds) {
                    if(id == itemBar.GetItemId()) {
                        isAllowed = true;
                    }
                }
                if(!isAllowed) {
                    itemBar.gameObject.GetComponent<UIButton>().isEnabled = false; 
                }
            }
        }
        this.buttonsDeactivated = true;
    }

    /// <summary>
    /// Enables every item's button, not only the ones disabled before.
    /// </summary>
    public void ActivateShopItems() {
        foreach(Tab tab in _view._tabsByCategoryId.Values) {
            for(int i = 0; i < tab.panelToActivate.transform.childCount; i++) {
                Transform child =  tab.panelToActivate.transform.GetChild(i);
                ItemBar itemBar = child.GetComponent<ItemBar>();
                itemBar.gameObject.GetComponent<UIButton>().isEnabled = true; 
            }
        }
        this.buttonsDeactivated = false;
    }

}
