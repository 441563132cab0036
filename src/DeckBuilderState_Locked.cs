/*
 * Holds the deck builder in a locked view, where only its selectable group takes input, cancel
 * returns to the challenge map, and the challenge description is shown. Leaving waits for that
 * description to finish hiding.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// State for when the DeckBuilder is locked.
/// </summary>
public class DeckBuilderState_Locked: DeckBuilderState
{

#region INSPECTOR 

    [SerializeField]
	private UISelectableGroup m_selectableGroup = null;

	[SerializeField]
	private Transition m_challengeDescriptionTransition = null;

#endregion

	protected override void OnEnter()
	{
		m_selectableGroup.CancelAction = s => DeckBuilder.BackToChallengeMap();
		// Unlock first so the group can be made current, then lock input to it.
		UISelection.UnlockGroup(m_selectableGroup);
		UISelection.TrySetGroup(m_selectableGroup, false);
		UISelection.LockGroup(m_selectableGroup, null);

		m_challengeDescriptionTransition.SetAutoShow(1f, false);

		base.OnEnter();
	}

	protected override void TransitionOut()
	{
		UISelection.BlockSelection(m_selectableGroup);
		StartCoroutine(DoOnTransitionOut());
	}

	private IEnumerator DoOnTransitionOut()
	{
		m_challengeDescriptionTransition.SetAutoHide(false);

		// Polls once per frame, so base.TransitionOut runs only after the description has finished
		// hiding.
		while(m_challengeDescriptionTransition.IsTransitioning)
		{
			yield return null;
		}

		base.TransitionOut();
	}
}
