/// <summary>
/// Choose state whose Back moves the owning customisation screen to the Summary state.
/// </summary>
public class UICustomisationState_Choose : UICustomisationState
{
	protected override void TransitionIn()
	{
		base.TransitionIn();
	}

	protected override void OnEnter()
	{
	}

	protected override void TransitionOut()
	{
		base.TransitionOut();
	}

	private void ChangeCustomisation(CustomisationCard a_card)
	{
	}

	private void Back()
	{
		UICustomisation.SetActiveState<UICustomisationState_Summary>();
	}
}
