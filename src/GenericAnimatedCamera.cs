using System.Collections;
using UnityEngine;

// A card-table camera that plays a canned move (the intro); the card camera is told to add and remove it.
public class GenericAnimatedCamera : FixedCamera
{
	[SerializeField] private float m_duration = 1.0f;

	/// <summary>
	/// Ends after m_duration seconds of Time.time. With zero or less it ends without yielding.
	/// </summary>
	public IEnumerator Play(MonoBehaviour a_owner)
	{
		float endTime = Time.time + m_duration;
		while (Time.time < endTime)
		{
			yield return null;
		}
	}
}
