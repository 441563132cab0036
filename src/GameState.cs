using Fentera;
using UnityEngine;

/// <summary>
/// System used to keep track of where we are in the game 
/// and what can be done within the current time/mode/state.
/// </summary>
public abstract class GameState : MonoBehaviour
{
	#region Members

	// Blocks input from the player for this state
	private bool m_blockInput = false;

	#endregion

	#region Unity Properties

	/// <summary>
	/// Defaults to true; a subclass overrides this to refuse time-scale changes.
	/// </summary>
	public virtual bool CanTimeScaleChange { get { return true; } }

	// Determines whether input is blocked
	public bool BlockInput { get { return m_blockInput; } set { m_blockInput = value; } }

	#endregion

	#region General Methods

	/// <summary>
	/// OnEnter is protected, so outside code reaches subclass setup only through here.
	/// </summary>
	public void Enter()
	{
		OnEnter();
	}

	/// <summary>
	/// OnExit is protected, so outside code reaches teardown only through here.
	/// </summary>
	public void Exit()
	{
		OnExit();
	}

	// Allows the state to be setup by sub-classes
	protected abstract void OnEnter();

	// Allows the state to be torn down by sub-classes
	protected abstract void OnExit();

	#endregion
}
