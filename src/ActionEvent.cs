/// <summary>
/// What an action posts a StimulusAction for: its beginning, its completion, or an event of its own.
/// </summary>
public enum ActionEvent
{
	/// <summary>
	/// None is the default value, since the first member of an enum is zero.
	/// </summary>
	None,
	Begin,
	Complete,
	Custom
}
