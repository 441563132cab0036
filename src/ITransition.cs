using System.Collections;

/// <summary>
/// A transition that the game's sequences wait on: it can be skipped, and it says when the sequence may go on.
/// </summary>
public interface ITransition
{
	bool Skip { get; }
	/// <summary>
	/// Checked before a sequence goes on, and kept separate from Skip.
	/// </summary>
	bool CanProceed { get; }

	// Waits the given time, or less once the transition is skipped
	IEnumerator WaitForSeconds(float a_time);
}
