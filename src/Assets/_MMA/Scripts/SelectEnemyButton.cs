/*
 * Finds the button and name label inside an enemy entry by their child object names, then fills
 * them from fighter data.
 */
using com.gardedex.mma.shared.data;
using UnityEngine;

public class SelectEnemyButton : MonoBehaviour
{
	#region Variables

	UISprite _fighterHead;
	UILabel _name;
	public UIButton _button { get; private set; }
	#endregion
	
	void Awake()
	{
		// Only a child button named exactly "Button_Yellow" is kept. If none matches, _button
		// stays null.
		foreach (UIButton but in GetComponentsInChildren<UIButton>())
		{
			switch (but.name)
			{
                case "Button_Yellow":
                    _button = but;
                    break;
				default:
					break;
			}
		}
		foreach (UILabel lab in GetComponentsInChildren<UILabel>())
		{
			switch (lab.name)
			{
				case "Label_CharacterName":
					_name = lab;
					break;
				case "Label_CharacterInfo":
					break;
				default:
					break;
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void SetData(FighterData fd, OpponentFighterData od)
	{
		gameObject.name = fd.Name;
		// The button's object name is replaced by the fighter id, so the id can be read back from
		// the button later.
		_button.name = fd.FighterId.ToString();
		_name.text = fd.Name;
	}
	public UIButton GetButton()
	{
		return _button;
	}
}
