using UnityEngine;

/// <summary>
/// Sits beside a model's Animator and hands the root motion of each animated frame to the actions
/// that move their actor by it (they add OnDeltaMove to OnMove while they run).
/// </summary>
public class AnimatorMove : MonoBehaviour
{
	public delegate void MoveDelegate(Vector3 a_deltaPosition, Quaternion a_deltaRotation);

	public MoveDelegate OnMove;

	// Unity calls this in place of applying the root motion itself.
	private void OnAnimatorMove()
	{
		// With no subscriber the frame's root motion is dropped, because defining OnAnimatorMove
		// stops Unity applying it.
		if (OnMove != null)
		{
			// The Animator must be on this same object.
			Animator animator = GetComponent<Animator>();
			OnMove(animator.deltaPosition, animator.deltaRotation);
		}
	}
}
