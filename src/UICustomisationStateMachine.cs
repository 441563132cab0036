/*
 * Hands the one UICustomisation instance to every state through its Init.
 */
using UnityEngine;

public class UICustomisationStateMachine : SimpleStateMachine<UICustomisationState>
{
	public void Init(UICustomisation a_uiCustomisation)
	{
		foreach (var state in States)
		{
			state.Init(a_uiCustomisation);
		}
	}
}
