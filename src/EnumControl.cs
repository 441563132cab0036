/*
 * An integer choice shown as a name from a string array, stepped with left/right navigation or the
 * two arrow buttons. Init stores the names and range and clamps the start value without firing
 * anything. Each later step goes through the CurrentValue setter, which clamps the value and
 * triggers the change path and a redraw only when the value actually moves. RefreshControl turns
 * the value into a name index and updates the arrows.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnumControl : PauseMenuControl<int>
{
	[SerializeField]
	private UILocalize m_enumField;
	[SerializeField]
	private UISelectable m_leftArrowSelectable;
	[SerializeField]
	private UISelectable m_rightArrowSelectable;
	private UILabel m_enumFieldLabel;
	private string[] m_enumNames;
	/// <summary>
	/// Assigned from a Vector2 in Init, so only x (the minimum) and y (the maximum) are used, and z
	/// stays zero.
	/// </summary>
	private Vector3 m_range;
	private VariableString m_fieldVariable;
	private bool m_localised;

	public UILabel FieldLabel
	{
		get
		{
			if (m_enumFieldLabel == null)
			{
				m_enumFieldLabel = m_enumField.GetComponent<UILabel>();
			}
			return m_enumFieldLabel;
		}
	}

	public override int CurrentValue
	{
		set
		{
			int currentValue = m_currentValue;
			// The lower bound never goes below zero, so range (-2,3) gives a floor of 0. Stepping
			// past an end clamps back to the old value: NextValue at 3 gives 4, which clamps to 3,
			// so nothing fires.
			int a = Mathf.Max((int)m_range.x, 0);
			m_currentValue = Mathf.Clamp(value, a, (int)m_range.y);
			if (currentValue != m_currentValue)
			{
				TriggerChange();
				RefreshControl();
			}
		}
	}

	public override IEnumerable<UISelectable> Selectables
	{
		get
		{
			yield return base.Selectable;
			yield return m_leftArrowSelectable;
			yield return m_rightArrowSelectable;
		}
	}

	private void Awake()
	{
		base.Selectable.OnNavigateEvent += OnSelectableNavigate;
	}

	private void OnDestroy()
	{
		base.Selectable.OnNavigateEvent -= OnSelectableNavigate;
	}

	public void Init(int a_originalValue, Vector2 a_range, string[] a_enumNames, string a_fieldLabel, string a_descriptionLabel, string a_confirmationLabel, bool a_localised = true)
	{
		m_enumNames = a_enumNames;
		m_range = a_range;
		m_localised = a_localised;
		// This is a direct field write, so no change event fires during setup.
		m_currentValue = Mathf.Clamp(a_originalValue, (int)m_range.x, (int)m_range.y);
		Init(a_fieldLabel, a_descriptionLabel, a_confirmationLabel);
	}

	protected override void RefreshControl()
	{
		if (m_currentValue < (int)m_range.x || m_currentValue > (int)m_range.y)
		{
			m_enumField.Clear();
			m_enumField.Localize();
		}
		else
		{
			// Names are indexed from the range minimum: with range (1,4) and value 3, the name
			// shown is m_enumNames[2].
			int index = m_currentValue - (int)m_range.x;
			if (m_localised)
			{
				LocaliseFromKey(m_enumField, m_enumNames[index], ref m_fieldVariable);
			}
			else
			{
				m_enumField.Clear();
				FieldLabel.text = m_enumNames[index];
			}
		}
		RefreshArrows();
		base.RefreshControl();
	}

	private void RefreshArrows()
	{
		// The left arrow is enabled while the value is above zero and the right while it is below
		// the maximum. Each arrow's selectable, collider and button state switch together.
		bool canDecrease = m_currentValue > 0;
		bool canIncrease = m_currentValue < (int)m_range.y;
		m_leftArrowSelectable.enabled = canDecrease;
		m_leftArrowSelectable.GetComponent<BoxCollider>().enabled = canDecrease;
		m_leftArrowSelectable.GetComponent<UIButton>().SetState((!canDecrease) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
		m_rightArrowSelectable.enabled = canIncrease;
		m_rightArrowSelectable.GetComponent<BoxCollider>().enabled = canIncrease;
		m_rightArrowSelectable.GetComponent<UIButton>().SetState((!canIncrease) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
	}

	public override void RefreshAction()
	{
		m_rightArrowSelectable.SelectAction = delegate
		{
			NextValue();
		};
		m_leftArrowSelectable.SelectAction = delegate
		{
			PrevValue();
		};
		base.RefreshAction();
	}

	private void OnSelectableNavigate(InputButton a_inputButton)
	{
		switch (a_inputButton)
		{
		case InputButton.Left:
			PrevValue();
			break;
		case InputButton.Right:
			NextValue();
			break;
		}
	}

	public void NextValue()
	{
		CurrentValue++;
	}

	public void PrevValue()
	{
		CurrentValue--;
	}

	private void OnSelectAction(UISelectable a_selectable)
	{
		CurrentValue++;
	}
}
