using UnityEngine;

// One value of a score row, with an arrow telling whether it is above or below the best run's.
public class UIScoreDisplayDiff : MonoBehaviour
{
	public enum Change
	{
		NoChange,
		Negative,
		Positive
	}

	[SerializeField] private UILabel m_valueLabel;
	[SerializeField] private UISprite m_changeSprite;
	[SerializeField] private string m_negativeSpriteName;
	[SerializeField] private string m_positiveSpriteName;

	private int m_value;

	public int Value
	{
		get { return m_value; }
	}

	public void Set( int a_value, Change a_change )
	{
		m_value = a_value;
		m_valueLabel.text = a_value.ToString();

		// no arrow when the value matches the best
		m_changeSprite.gameObject.SetActive( a_change != Change.NoChange );
		// For NoChange the negative name is set, but the arrow is hidden, so only Positive and
		// Negative ever show.
		m_changeSprite.spriteName = a_change == Change.Positive ? m_positiveSpriteName : m_negativeSpriteName;
	}
}
