/*
 * Drives a style picker. SetData copies the styles and the change cost, then fills the scroll
 * view's child tiles in order and hides the surplus ones. When the centred child changes,
 * OnStyleChange parses that child's object name as a style id and selects the matching style, or
 * the first style if none matches. It then refreshes the name, price and description labels. The
 * price shows 0 when the selection equals OldStyle. Init runs from Awake, and SetData and
 * SetStyleScrollIcons also call it lazily.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.gardedex.mma.shared.data;

public class StyleSelectionPanel : MonoBehaviour
{
	
    [SerializeField]
    private UIScrollView _scrollDescription;
    
    [SerializeField]
	private UIButton _acceptButton;

    [SerializeField]
    private ScrollViewScaleCenteredChild _scaleCenteredChild;

    [SerializeField]
    private UILabel _styleNameLabel;

    [SerializeField]
    private UILabel _stylePriceLabel;
    
    [SerializeField]
    private UILabel _styleDescriptionLabel;

    private StyleData _selectedStyle; 
    public StyleData selectedStyle
    {
        get
        {
            return _selectedStyle;
        }
        set
        {
            _selectedStyle = value;
        }
    }

    /// <summary>
    /// Filled by SetData in the order of the StylesData list; the i-th entry feeds the i-th scroll
    /// child.
    /// </summary>
    public List<StyleData> _styles = new List<StyleData>();

    private Gina _gina;

    /// <summary>
    /// Cost of a style change, taken from StylesData.StyleChangeCost.
    /// </summary>
    private int stylePrice;

    /// <summary>
    /// When set, CenterOnSelected centres the scroll view on this style's tile.
    /// </summary>
    public StyleData ConfirmedStyle;
    /// <summary>
    /// Selecting this style shows a price of 0 instead of stylePrice.
    /// </summary>
    public StyleData OldStyle;


    void Awake()
    {
        Init();
    }

	void Update()
    {

    }

    private void Init()
    {
        if (_scaleCenteredChild == null) 	
        {
            _scaleCenteredChild = this.GetComponentInChildren<ScrollViewScaleCenteredChild>();
        }

		_gina = Gina.Instance;
        // Makes OnStyleChange run whenever the centred child changes.
        _scaleCenteredChild.onChange += OnStyleChange;
    }

    private void OnStyleChange()
    {
        int styleId;
        string centeredName = _scaleCenteredChild.GetCenteredObjectName();
        // A name that is not an integer is ignored, and the current selection stays as it is.
        if (int.TryParse(centeredName, out styleId))
        {
            var st = _styles.Where(x => x.StyleId == styleId).FirstOrDefault();
            // An id with no matching style falls back to the first style; if the list is empty,
            // this index throws.
            if ( st == null )
            {
                st = _styles[0];
            }
            _selectedStyle = st;
            SetDescription();
        }
    }

  
    public void Disable()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void CenterOnMostLeft()
    {
        _scaleCenteredChild.CenterOnMostLeftChild();
    }

    public void InstantCenterOnMostLeft()
    {
        _scaleCenteredChild.InstantCenterOn( null );
    }

    public void UpdateStylesList()
    {
        _scaleCenteredChild.UpdateChildList();
    }

    public void CenterOnSelected()
    {
        if ( ConfirmedStyle != null )
        {
            // Tiles are named by style id, so the id's text locates the tile.
            _scaleCenteredChild.CenterOnChild(ConfirmedStyle.StyleId.ToString());
        }
        // Runs even without a confirmed style so that the labels match whatever tile is centred.
        OnStyleChange();
    }

    public void SetDescription()
    {
        _scrollDescription.ResetPosition();

        // Keys are built from the style id; for example, id 3 reads MET_TEXT_STYLE_3 and
        // MET_TEXT_STYLE_DESCRIPTION_3.
        _styleNameLabel.text = Localization.Get("MET_TEXT_STYLE_" + selectedStyle.StyleId);

        if (OldStyle != null && selectedStyle.StyleId == OldStyle.StyleId)
        {
            _stylePriceLabel.text = "0";
        }
        else
        {
            _stylePriceLabel.text = this.stylePrice.ToString();
        }

        _styleDescriptionLabel.text = Localization.Get("MET_TEXT_STYLE_DESCRIPTION_" + selectedStyle.StyleId.ToString());

        _scrollDescription.ResetPosition();
    }
    
    public void SetData(StylesData stylesData)
    {
        // Lazy Init covers calls that arrive before Awake.
        if (_gina == null)
        {
            Init();
        }

        _styles.Clear();
        foreach (StyleData style in stylesData.Styles)
        {
            _styles.Add(style);
        }

        // Stored for SetDescription; the labels refresh only on the next OnStyleChange.
        stylePrice = stylesData.StyleChangeCost;

        this.SetStyleScrollIcons();
    }

    internal void SetStyleScrollIcons()
    {
        if (_scaleCenteredChild == null || _gina == null )
        {
            Init();
        }

        // With 5 children and 3 styles, tiles 0 to 2 are shown and tiles 3 and 4 are hidden;
        // styles beyond the child count get no tile.
        for (int i = 0; i < _scaleCenteredChild.transform.childCount; ++i)
        {
            GameObject item = _scaleCenteredChild.transform.GetChild(i).gameObject;
            if( i < _styles.Count )
            {
                NGUITools.SetActive(item, true);
                var styleSelection = item.GetComponent<StyleSelection>();
                styleSelection.SetData(_styles[i].Name, _styles[i].StyleId);
            }
            else
            {
                NGUITools.SetActive(item, false);
            }
        }
    }
}
