/*
 * An integer row driven by a slider whose value runs from 0 to 1. OnChange maps slider changes
 * back into the range and writes them through CurrentValue. Left/right navigation starts a scroll
 * that LateUpdate keeps panning each frame while a horizontal direction is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class SliderControl : PauseMenuControl<int>
{
	[SerializeField]
	private UISlider m_intSlider;
	private Vector2 m_range;
	private bool m_scrolling;
	[SerializeField]
	private float m_slideIncrements = 0.1f;

	public override int CurrentValue
	{
		set
		{
			int currentValue = m_currentValue;
			m_currentValue = value;
			if (currentValue != m_currentValue)
			{
				TriggerChange();
			}
		}
	}

	private void Awake()
	{
		base.Selectable.OnNavigateEvent += OnSelectableNavigate;
		EventDelegate.Add(m_intSlider.onChange, OnChange);
	}

	private void OnDestroy()
	{
		base.Selectable.OnNavigateEvent -= OnSelectableNavigate;
		EventDelegate.Remove(m_intSlider.onChange, OnChange);
	}

	private void LateUpdate()
	{
		if (m_scrolling)
		{
			Vector2 direction = UIInputManager.Instance.GetDirection(true);
			if (direction.x != 0f)
			{
				// A negative x pans left by one increment, and any positive x pans right by the
				// same amount.
				float a_amount = ((!(direction.x < 0f)) ? m_slideIncrements : (0f - m_slideIncrements));
				UpdatePosition(a_amount);
			}
			else
			{
				// Releasing the direction ends the scroll until the next navigate event.
				m_scrolling = false;
			}
		}
	}

	private void OnSelectableNavigate(InputButton a_inputButton)
	{
		switch (a_inputButton)
		{
		case InputButton.Left:
			m_scrolling = true;
			UpdatePosition(0f - m_slideIncrements);
			break;
		case InputButton.Right:
			m_scrolling = true;
			UpdatePosition(m_slideIncrements);
			break;
		}
	}

	private void UpdatePosition(float m_amount)
	{
		m_intSlider.OnPan(new Vector2(m_amount, 0f));
	}

	private void OnChange()
	{
		// A linear map from slider position to range, then rounded: with range (0,100), a position
		// of 0.456 gives 45.6, which rounds to 46.
		CurrentValue = Mathf.RoundToInt(m_range.x + m_intSlider.value * (m_range.y - m_range.x));
	}

	public void Init(int a_originalValue, Vector2 a_range, string a_fieldLabel, string a_descriptionLabel, string a_confirmationLabel)
	{
		// Set before the slider, so an in-range start maps back to the same integer in OnChange
		// and fires no change. For example, range (0,10) with value 7 gives 0.7, which maps back
		// to 7.
		m_currentValue = a_originalValue;
		m_range = a_range;
		m_intSlider.value = ((float)a_originalValue - a_range.x) / (a_range.y - a_range.x);
		Init(a_fieldLabel, a_descriptionLabel, a_confirmationLabel);
	}

	protected override void RefreshControl()
	{
		m_intSlider.value = ((float)m_currentValue - m_range.x) / (m_range.y - m_range.x);
		base.RefreshControl();
	}
}
