/*
 * On each enable, shows the current challenge card's title in the name label.
 */
using UnityEngine;

public class ChallengeBanner : MonoBehaviour
{
	[SerializeField] private UILabel m_name;
	[SerializeField] private UILabel m_description;

	void OnEnable()
	{
		Card card = Challenge.Instance.Card;
		UIUtils.SetLabelText( m_name, card.Title, card.StringLibrary );
	}
}
