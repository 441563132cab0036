using System.Collections;
using Fentera.Cameras;
using UnityEngine;

// The camera that lingers on the last blow of an encounter (a kill, a death, a portal): it is put beside the
// target, sits on the player's camera for its duration and destroys itself after.
public class GloryCamera : FixedCamera
{
	[SerializeField] private float m_duration = 3.0f;

	// how long the last Play held the camera
	public float LastDuration { get; private set; }

	public IEnumerator Play(Transform a_target, float? a_durationOverride, bool a_destroyWhenDone)
	{
		// A null override falls back to the serialized duration.
		LastDuration = a_durationOverride ?? m_duration;
		if (a_target != null)
		{
			transform.position = a_target.position;
		}

		PlayerCamera playerCamera = PlayerCamera.Instance;
		if (playerCamera != null)
		{
			playerCamera.Add(this);
		}
		// Real time, so the hold lasts the same whatever Time.timeScale is, even while paused.
		float endTime = Time.realtimeSinceStartup + LastDuration;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
		// The camera fetched at the start is the one released. Stopping the coroutine early skips
		// both Remove and Destroy.
		if (playerCamera != null)
		{
			playerCamera.Remove(this);
		}
		if (a_destroyWhenDone)
		{
			Destroy(gameObject);
		}
	}
}
