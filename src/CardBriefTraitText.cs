/*
 * Shows a trait's title on a label, or blanks the label when no trait is given.
 */
using UnityEngine;

public class CardBriefTraitText : MonoBehaviour
{
	[SerializeField]
	private UILabel m_label;

	public UIButtonColor LabelColour => m_label.GetComponent<UIButtonColor>();

	public void Set(Trait a_trait)
	{
		if (!(a_trait == null))
		{
			UIUtils.SetLabelText(m_label, a_trait.Title, a_trait.StringLibrary);
		}
		else
		{
			m_label.text = string.Empty;
		}
	}
}
