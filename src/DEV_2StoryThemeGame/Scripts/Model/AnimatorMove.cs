using UnityEngine;

/// <summary>
/// Sits beside a model's Animator and hands the root motion of each animated frame to the actions
/// that move their actor by it (they add OnDeltaMove to OnMove while they run).
/// Unity gives the root motion through OnAnimatorMove; the Animator stand-in plays no clips, so
/// it gives none and OnMove stays quiet.
/// </summary>
public class AnimatorMove : MonoBehaviour
{
	public delegate void MoveDelegate(Vector3 a_deltaPosition, Quaternion a_deltaRotation);

	public MoveDelegate OnMove;
}
