/*
 * Shows the current deck builder mode's instructions while that mode has an active choice, and
 * hides the label otherwise. It follows a chain of subscriptions (deck builder to mode, mode to
 * current choice, choice to its updates) and moves its handlers whenever the level above changes.
 * OnEnable syncs with the present state at once, and OnDisable drops every subscription and
 * reference.
 */
using UnityEngine;

public class UIAdventureDeckBuilderChoice : MonoBehaviour 
{
	[SerializeField] UILabel m_label = null;
	[SerializeField] Transition m_transition = null;
	[SerializeField] AdventureDeckBuilder m_deckBuilder = null;
	AdventureDeckBuilderMode m_currentMode = null;
	AdventureDeckBuilderMode.Choice m_currentChoice = null;

	void OnEnable () 
	{
		m_deckBuilder.OnModeSet += OnModeSet;
		OnModeSet(m_deckBuilder.CurrentMode);
	}

	void OnDisable()
	{
		m_deckBuilder.OnModeSet -= OnModeSet;
		if(m_currentMode != null)
		{
			m_currentMode.OnCurrentChoiceSet -= OnChoiceSet;
		}
		if(m_currentChoice != null)
		{
			m_currentChoice.OnChoiceUpdated -= OnChoiceUpdated;
		}
		m_currentMode = null;
		m_currentChoice = null;
	}

	void OnModeSet(AdventureDeckBuilderMode a_mode)
	{
		// Detaches from the previous mode only when the new mode is a different one.
		if(m_currentMode != null && m_currentMode != a_mode)
		{
			m_currentMode.OnCurrentChoiceSet -= OnChoiceSet;
		}

		m_currentMode = a_mode;

		if(m_currentMode != null)
		{
			m_currentMode.OnCurrentChoiceSet += OnChoiceSet;
			OnChoiceSet(m_currentMode.CurrentChoice);
		}
		else
		{
			OnChoiceSet(null);
		}
	}

	void OnChoiceSet(AdventureDeckBuilderMode.Choice a_choice)
	{
		// Remove listener if due
		if(m_currentChoice != null)
		{
			m_currentChoice.OnChoiceUpdated -= OnChoiceUpdated;
		}

		m_currentChoice = a_choice;

		// Add listener if due
		if(m_currentChoice != null)
		{
			m_currentChoice.OnChoiceUpdated += OnChoiceUpdated;

			// Update text
			OnChoiceUpdated(m_currentChoice);
		}
		else
		{
			OnChoiceUpdated(null);
		}
	}

	/// <summary>
	/// Shows the instructions whenever any choice is active; the choice itself only has to be
	/// present, and its contents are not read.
	/// </summary>
	void OnChoiceUpdated(AdventureDeckBuilderMode.Choice a_choice)
	{
		if(m_currentMode != null && a_choice != null)
		{
			m_transition.SetAutoShow();
			UIUtils.SetLabelText(m_label, m_currentMode.Instructions, m_currentMode.InstructionsParams);
		}
		else
		{
			m_transition.SetAutoHide(false);
		}
	}
}
