/*
 * One tab of a tabbed panel. Awake caches its widget and the panel it opens, using a child UIPanel
 * if none is set, plus that panel's grid and scroll view. ActivateTab shows or hides the tab's
 * extra objects and whitens the label when the tab is active. It also sets the widget and the
 * optional highlight sprite to _maxDepth or _minDepth so that the active tab draws above the
 * others. ActivatePanel toggles the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tab : MonoBehaviour
{
	public UILabel _tabLabel;

    public UIPanel panelToActivate;

	public Tab _this;
	private UIWidget _myWidget;

	[SerializeField]
	private UIGrid _myGrid;
	
	private UIScrollView _scrollView;

	[SerializeField]
	private UISprite _spriteToActivate;

    public List<GameObject> _tabObjects = new List<GameObject>();

	public int _minDepth = 1;
	public int _maxDepth = 3;

	// Use this for initialization
	void Awake () 
    {
		_myWidget = this.GetComponent<UIWidget>();
		_this = this;

        if ( panelToActivate == null )
        {
            panelToActivate = this.GetComponentInChildren<UIPanel>();
        }

		// Replaces any serialized _myGrid with the first grid found under the panel.
		_myGrid = panelToActivate.GetComponentInChildren<UIGrid>();

		_scrollView = panelToActivate.GetComponent<UIScrollView>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public UIGrid GetGrid()
	{
		return _myGrid;
	}

	public UIScrollView GetScrollView()
	{
		return _scrollView;
	}

	public void ActivateTab( bool active )
	{
        // Lazy lookup covers calls that arrive before Awake.
        if (_myWidget == null)
        {
            _myWidget = this.GetComponent<UIWidget>();
        }

        foreach (GameObject obj in _tabObjects)
        {
            obj.SetActive(active);           
        }

		if ( active )
		{
			// The label colour is set only on activation; deactivating leaves it unchanged.
			_tabLabel.color = Color.white;
			_myWidget.depth = _maxDepth;
			if ( _spriteToActivate != null )
			{
				_spriteToActivate.cachedGameObject.SetActive(true);
				_spriteToActivate.depth = _maxDepth;
			}
		}
		else
		{
			_myWidget.depth = _minDepth;
			if ( _spriteToActivate != null )
			{
				_spriteToActivate.cachedGameObject.SetActive(false);
				_spriteToActivate.depth = _minDepth;
			}
		}	
	}

	public void ActivatePanel( bool active )
	{
		NGUITools.SetActive(panelToActivate.gameObject, active);
	}
}
