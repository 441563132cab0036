using System.Collections;
using Fentera.Cameras;
using UnityEngine;

// A camera that plays a canned move (a showcase, an intro, a finisher): while it plays it sits on top of the
// player's camera, and it takes itself off when done unless it is to stay.
public class AnimatedCamera : FixedCamera
{
	[SerializeField] private float m_duration = 1.0f;
	[SerializeField] private bool m_dontRemove;
	[SerializeField] private bool m_hasFocalOverride;
	[SerializeField] private float m_unitAnimationStartTime;
	[SerializeField] private float m_showTitleTime;
	[SerializeField] private float m_showLightRigTime;

	private float m_clipEndTime;

	public bool IsAnimating { get; private set; }
	/// <summary>
	/// Turns false as soon as the end time passes, which can be a frame before IsAnimating does.
	/// </summary>
	public bool AnimationClipPlaying { get { return IsAnimating && Time.time < m_clipEndTime; } }
	public bool DontRemove { get { return m_dontRemove; } }
	public bool HasFocalOverride { get { return m_hasFocalOverride; } }
	public float UnitAnimationStartTime { get { return m_unitAnimationStartTime; } }
	public float ShowTitleTime { get { return m_showTitleTime; } }
	public float ShowLightRigTime { get { return m_showLightRigTime; } }

	public IEnumerator Play(MonoBehaviour a_owner)
	{
		IsAnimating = true;
		PlayerCamera playerCamera = PlayerCamera.Instance;
		if (playerCamera != null)
		{
			playerCamera.Add(this);
		}

		// Timed by Time.time, so it follows the time scale. With a duration of zero or less the
		// loop never yields, and the camera is added and removed in the same step.
		m_clipEndTime = Time.time + m_duration;
		while (Time.time < m_clipEndTime)
		{
			yield return null;
		}

		// With m_dontRemove the camera stays on the player's camera after IsAnimating turns false.
		if (playerCamera != null && false == m_dontRemove)
		{
			playerCamera.Remove(this);
		}
		IsAnimating = false;
	}
}
