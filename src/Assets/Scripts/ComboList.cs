/*
 * Pages the logged player's combos through a fixed set of combo elements, four per page. Each
 * element either shows one combo or is hidden, and the left and right arrows appear only when a
 * neighbouring page exists. Arrow clicks change selectedPage and redraw through UpdateView.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class ComboList : MonoBehaviour {
    private const int comboElementPerPage = 4;
    [SerializeField]
    private ComboBookElement[] _comboElements;

    public int selectedPage { get; set; }

    [SerializeField]
    private ShowHideVertical _showHideVertical;

    [SerializeField]
    private UIButton _leftArrow;

    [SerializeField]
    private UIButton _rightArrow;

	void Awake () {
	}

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateView()
    {
        var combos = Gina.Instance.loggedPlayer.CombosCollection;
        var numOfCombos = combos.CombosCount;
        for (int i = 0; i < _comboElements.Length; i++)
        {
            // For example, page 1 and element 2 show combo 1 * 4 + 2 = 6; indices past the combo
            // count hide the element.
            var idx = selectedPage * comboElementPerPage + i;
            if (idx < numOfCombos)
            {
                NGUITools.SetActive(_comboElements[i].gameObject, true);
                _comboElements[i].Init(combos.GetComboByIdx(idx));
            }
            else
            {
                NGUITools.SetActive(_comboElements[i].gameObject, false);
            }
        }
        // Fewer than four combos hide both arrows. Exactly four combos take the other branch,
        // where both arrows still end up hidden on page 0.
        if (numOfCombos < comboElementPerPage)
        {
            NGUITools.SetActive(_leftArrow.gameObject, false);
            NGUITools.SetActive(_rightArrow.gameObject, false);
        }
        else
        {
            //left
            if (selectedPage <= 0)
            {
                NGUITools.SetActive(_leftArrow.gameObject, false);
            }
            else if (selectedPage > 0)
            {
                NGUITools.SetActive(_leftArrow.gameObject, true);
            }
            //right
            if ((selectedPage + 1) * comboElementPerPage < numOfCombos)
            {
                NGUITools.SetActive(_rightArrow.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(_rightArrow.gameObject, false);
            }
        }
        
    }

    public void OnRightArrowButtonClick()
    {
        // selectedPage is not clamped here; UpdateView hides an arrow at the end it would move
        // past.
        selectedPage++;
        UpdateView();
        
    }
    public void OnLeftArrowButtonClick()
    {
        selectedPage--;
        UpdateView();
        
    }

    public void Show()
    {
        NGUITools.SetActive(gameObject, true);
    }
    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }    
    public void ShowAndHide()
    {
        // Toggles visibility from activeInHierarchy, so the result depends on the parents' state
        // as well.
        NGUITools.SetActive(gameObject, !gameObject.activeInHierarchy );
    }
}
