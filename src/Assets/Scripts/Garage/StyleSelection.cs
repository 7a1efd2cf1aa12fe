/*
 * A selectable tile that loads its texture for either a style or a coach. It also renames its game
 * object to that id, and StyleSelectionPanel reads the name back to find the centred style.
 */
using UnityEngine;

public class StyleSelection : AvatarSelection
{
	public StyleSelection()
    {
	
	}

    public void SetData( string styleName, int styleId )
    {
        // StyleSelectionPanel.OnStyleChange parses this name back into the style id.
        this.name = styleId.ToString();
        string styleIconPath = LocalizationManager.styleResourcesPath + styleName;
        Gina.GetInstance().SetTexture( _texture, styleIconPath);
    }

    public void SetData( int coachId )
    {
        this.name = coachId.ToString();

        // Maps ids onto icons 1 to 4; for example, id 6 gives (6 % 4) + 1 = 3.
        coachId = (coachId % 4) + 1;
        string styleIconPath = LocalizationManager.coachResourcesPath + LocalizationManager.coachIconNamePrefix + (coachId);
        Gina.GetInstance().SetTexture( _texture, styleIconPath);
    }

    public void Enable(bool activate)
    {
        base.Enable(activate);
    }
}
