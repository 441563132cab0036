/*
 * Entry state that switches to the summary state as soon as it is entered.
 */
using UnityEngine;

public class UICustomisationState_In : UICustomisationState
{
	protected override void TransitionIn()
	{
		base.TransitionIn();
	}

	protected override void OnEnter()
	{
		UICustomisation.SetActiveState<UICustomisationState_Summary>();
	}
}
