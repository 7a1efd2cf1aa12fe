/*
 * Draws one row of a ranking: number, name and points on a bar sprite, with an optional highlight.
 * A blank bar keeps its sprite enabled but fully transparent and hides its labels, while the empty
 * state shows "..." with no number or points. IsEmpty tells these empty rows apart by their
 * cleared points text.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class RankBar : MonoBehaviour {
    private static string blackBarName="result_bar_1";
    private static string whiteBarName="result_bar_2";

	[HideInInspector]
	private UISprite _barSprite;
	[SerializeField]
	private UILabel _numberLabel;
	[SerializeField]
	private UILabel _nameLabel;
	[SerializeField]
	private UILabel _pointsLabel;
	[SerializeField]
	private UISprite _highlight;
	[SerializeField]
	private bool isBlank; 
	
	void Awake () {
		Init();
	}
	
	private void Init() {
		_barSprite = this.gameObject.GetComponent<UISprite>();

		// The Inspector flag isBlank decides the starting look before any data arrives.
		if(!isBlank) {
			InitLabels(true);
		}else {
			SetBlank();
		}
		
		SetHighlight(false);
	}
	
	public void SetData(int number, string name, int points) {
		InitLabels(true);
		isBlank = false;
		
		_numberLabel.text = number.ToString()+". ";
		_nameLabel.text = name+" ";
		_pointsLabel.text = points.ToString()+" ";	
	}
	
	public void SetEmptyData() {
		InitLabels(true);
		SetHighlight(false);
		isBlank = false;
		
		_numberLabel.text = string.Empty;
		_nameLabel.text = "...";
		_pointsLabel.text = string.Empty;	
	}
	
	public void SetBlank() {
		isBlank = true;
		InitLabels(false);
	}
	
	
	public void SetHighlight(bool active) {
		// Blank bars ignore this, so a highlight that was shown before SetBlank stays as it was.
		if(!isBlank) {
			NGUITools.SetActive(_highlight.gameObject, active);
		}
	}
	
	public void SetBarLook(Color color) {
		// Only exact white selects the white bar; every other colour gets the black one.
		if (color == Color.white) {
			_barSprite.spriteName=whiteBarName;
		} else {
			_barSprite.spriteName=blackBarName;
		}
	}
	
	private void InitLabels(bool visible) {
		_barSprite.enabled = true;
		// Alpha 0 hides the bar while keeping its sprite enabled, which keeps its layout slot.
		_barSprite.color = new Color(1, 1, 1, visible? 1:0);
		
		NGUITools.SetActive(_numberLabel.gameObject, visible);
		NGUITools.SetActive(_nameLabel.gameObject, visible);
		NGUITools.SetActive(_pointsLabel.gameObject, visible);
	}
	
	
	public bool IsBlank {
		get { return isBlank; }
	}
	
	public bool IsEmpty {
		get {
			if(_pointsLabel.text == string.Empty) {
				return true;
			}
	
			return false;
		}
	}
}
