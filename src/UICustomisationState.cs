/// <summary>
/// Base for customisation states, holding the UICustomisation passed to Init so derived states can
/// call back into it.
/// </summary>
public class UICustomisationState : SimpleState
{
	private UICustomisation m_uiCustomisation;

	public UICustomisation UICustomisation
	{
		get
		{
			return m_uiCustomisation;
		}
	}

	public void Init(UICustomisation a_uiCustomisation)
	{
		m_uiCustomisation = a_uiCustomisation;
	}
}
