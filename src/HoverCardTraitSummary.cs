/*
 * Delays the hover text. Attaching a card starts a countdown, and when it runs out the hover
 * transitions show once. Detaching stops the countdown and hides them.
 */
using UnityEngine;

public class HoverCardTraitSummary : CardTraitSummary
{
	[SerializeField]
	private Transition[] m_hoverTransitions;

	/// <summary>
	/// A value of zero or less means no countdown is running.
	/// </summary>
	private float m_hoverTimer;

	[SerializeField]
	private float m_hoverDuration = 1.5f;

	protected override void OnEnable()
	{
		base.OnEnable();
		Transition[] hoverTransitions = m_hoverTransitions;
		foreach (Transition obj in hoverTransitions)
		{
			obj.SetMenuShow();
		}
	}

	protected override void Update()
	{
		base.Update();
		if (m_hoverTimer > 0f)
		{
			m_hoverTimer -= Time.deltaTime;
			if (m_hoverTimer <= 0f)
			{
				ShowText();
			}
		}
	}

	protected override void OnAttach(Card a_card)
	{
		base.OnAttach(a_card);
		// With the default of 1.5, the text appears about 1.5 seconds after the card is set.
		m_hoverTimer = m_hoverDuration;
	}

	protected override void OnDetach(Card a_card)
	{
		base.OnDetach(a_card);
		m_hoverTimer = 0f;
		Transition[] hoverTransitions = m_hoverTransitions;
		foreach (Transition obj in hoverTransitions)
		{
			obj.SetAutoHide(true);
		}
	}

	private void ShowText()
	{
		Transition[] hoverTransitions = m_hoverTransitions;
		foreach (Transition obj in hoverTransitions)
		{
			obj.SetAutoShow();
		}
		m_hoverTimer = 0f;
	}
}
