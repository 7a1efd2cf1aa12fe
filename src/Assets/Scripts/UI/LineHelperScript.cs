/*
 * When enabled, or run from the context menu, sets one anchor offset of the shadow line to the
 * base line's height plus the opposite offset. Example: height 4 and left 10 give right 14.
 */
using UnityEngine;

public class LineHelperScript : MonoBehaviour
{
	[SerializeField]private UIWidget BaseLine;
	[SerializeField]private UIWidget LineWithShadow;
	[SerializeField]private SelectAnchor AnchorToEdit;
	private enum SelectAnchor
	{
		RightAnchor,
		LeftAnchor
	}
	[ContextMenu("ExecuteMove")]
	public void OnEnable()
	{
		if (AnchorToEdit == SelectAnchor.RightAnchor)
		{
			LineWithShadow.rightAnchor.absolute = BaseLine.height + LineWithShadow.leftAnchor.absolute;
		}
		else
		{
			LineWithShadow.leftAnchor.absolute = BaseLine.height + LineWithShadow.rightAnchor.absolute;
		}
	}
}
