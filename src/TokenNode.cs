/*
 * Wraps an animated prop that a token sits on. It exposes a separately assigned animation
 * transform, a settable node index, and a coroutine that plays an animation and waits for it to
 * end.
 */
using UnityEngine;
using System.Collections;

public class TokenNode : AnimatedProp
{
	[SerializeField] private Transform m_AnimationTransform = null;
	
	private int m_nodeIndex = 0;
	
	//----------------------------------------------
	public Transform AnimationTransform { get { return m_AnimationTransform; } }
	public int NodeIndex { get { return m_nodeIndex; } set { m_nodeIndex = value; } }
	
	//----------------------------------------------
	public IEnumerator PlayAnimationAndWait(string a_animationName, AnimatorEvents.AnimationEventDelegate a_onAnimationEvent = null)
	{
		AnimationMecanimHelper helper = PlayAnimation(a_animationName, a_onAnimationEvent);
		// Checks once per frame until the helper returned by PlayAnimation reports completion, so
		// a caller can yield on this coroutine.
		while (!helper.Completed)
		{
			yield return null;
		}
	}
}
