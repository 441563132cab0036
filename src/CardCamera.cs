/*
 * Moves this transform between camera placements kept in a list used as a stack, where the last
 * entry is the target. Add and Remove change the stack and start a blend from wherever the
 * transform currently is. ApplyBlend runs on those calls and again in every LateUpdate, re-reading
 * the top placement's position and rotation each frame. The blend start, duration and ease are
 * shared fields, so each new blend replaces the one in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The card table's camera: a stack of camera placements. The top placement is where the camera sits;
// adding a placement blends to it, removing the top one blends back to the one below.
public class CardCamera : MonoBehaviour
{
	public static CardCamera Instance { get; private set; }

	[SerializeField] private FixedCamera m_startCamera;
	[SerializeField] private FixedCamera m_mapCamera;
	[SerializeField] private FixedCamera m_challengeMapCamera;
	[SerializeField] private FixedCamera m_revealCamera;
	[SerializeField] private FixedCamera m_wheelCamera;
	[SerializeField] private FixedCamera m_pendulumCamera;
	[SerializeField] private FixedCamera m_diceCamera;
	[SerializeField] private FixedCamera m_diceSelectCamera;
	[SerializeField] private FixedCamera m_diceCardZoomCamera;
	[SerializeField] private FixedCamera m_deckBuilderCamera;
	[SerializeField] private FixedCamera m_deckBuilderBuildCamera;
	[SerializeField] private EnterCombatCamera m_enterCombatCamera;
	[SerializeField] private FixedCamera m_exitCombatCamera;
	[SerializeField] private EnterCombatCamera m_enterCustomisationMapCamera;
	[SerializeField] private FixedCamera m_exitCustomisationMapCamera;
	[SerializeField] private FixedCamera m_attractCamera;
	[SerializeField] private GenericAnimatedCamera m_introCamera;
	[SerializeField] private GenericAnimatedCamera m_endlessIntroCamera;
	[SerializeField] private float m_easeDuration = 1.0f;

	/// <summary>
	/// Ordered bottom to top; TopCamera reads the last entry, and an empty list means nothing
	/// drives the transform.
	/// </summary>
	private readonly List<ICameraProperties> m_cameras = new List<ICameraProperties>();

	private Vector3 m_fromPosition;
	private Quaternion m_fromRotation;
	private float m_blendStartTime;
	private float m_blendDuration;
	private Func<float, float, float, float, float> m_blendEase;

	public FixedCamera StartCamera { get { return m_startCamera; } }
	public FixedCamera MapCamera { get { return m_mapCamera; } }
	public FixedCamera ChallengeMapCamera { get { return m_challengeMapCamera; } }
	public FixedCamera RevealCamera { get { return m_revealCamera; } }
	public FixedCamera WheelCamera { get { return m_wheelCamera; } }
	public FixedCamera PendulumCamera { get { return m_pendulumCamera; } }
	public FixedCamera DiceCamera { get { return m_diceCamera; } }
	public FixedCamera DiceSelectCamera { get { return m_diceSelectCamera; } }
	public FixedCamera DiceCardZoomCamera { get { return m_diceCardZoomCamera; } }
	public FixedCamera DeckBuilderCamera { get { return m_deckBuilderCamera; } }
	public FixedCamera DeckBuilderBuildCamera { get { return m_deckBuilderBuildCamera; } }
	public EnterCombatCamera EnterCombatCamera { get { return m_enterCombatCamera; } }
	public FixedCamera ExitCombatCamera { get { return m_exitCombatCamera; } }
	public EnterCombatCamera EnterCustomisationMapCamera { get { return m_enterCustomisationMapCamera; } }
	public FixedCamera ExitCustomisationMapCamera { get { return m_exitCustomisationMapCamera; } }
	public FixedCamera AttractCamera { get { return m_attractCamera; } }
	public GenericAnimatedCamera IntroCamera { get { return m_introCamera; } }
	public GenericAnimatedCamera EndlessIntroCamera { get { return m_endlessIntroCamera; } }
	public float EaseDuration { get { return m_easeDuration; } }

	// while set, the player's camera is the one in use and the card table's stack waits beneath it
	public bool UsePlayerCamera { get; set; }

	public ICameraProperties TopCamera
	{
		get { return m_cameras.Count > 0 ? m_cameras[m_cameras.Count - 1] : null; }
	}

	public bool IsActiveCameraBlending
	{
		// This is also true during the delay before a blend, because m_blendStartTime already
		// includes the delay.
		get { return m_blendEase != null && Time.time < m_blendStartTime + m_blendDuration; }
	}

	private void Awake()
	{
		Instance = this;
		// The start placement sits at the bottom of the stack, and the transform snaps to it with
		// no blend.
		if (m_startCamera != null)
		{
			m_cameras.Add(m_startCamera);
			transform.position = m_startCamera.Position;
			transform.rotation = m_startCamera.Rotation;
		}
	}

	private void OnDestroy()
	{
		// This only clears the static reference if it still points here, so a newer instance that
		// has already registered keeps its reference.
		if (Instance == this)
		{
			Instance = null;
		}
	}

	// a_duration below zero takes the camera's own ease duration; a_ease eases the blend in and out
	public void Add(ICameraProperties a_camera, float a_duration = -1.0f, float a_delay = 0.0f, bool a_ease = true)
	{
		Add(a_camera, a_duration, a_delay, a_ease ? SmoothEase : (Func<float, float, float, float, float>)LinearEase);
	}

	public void Add(ICameraProperties a_camera, float a_duration, float a_delay, Func<float, float, float, float, float> a_ease)
	{
		// Removing first means an existing placement moves to the top instead of appearing twice.
		m_cameras.Remove(a_camera);
		m_cameras.Add(a_camera);
		StartBlend(a_camera, a_duration, a_delay, a_ease);
	}

	public void Remove(ICameraProperties a_camera, float a_duration = -1.0f, float a_delay = 0.0f)
	{
		// This is checked before removal. Removing a placement below the top, or the last one
		// left, starts no blend, and the transform stays where it is.
		bool wasTop = a_camera == TopCamera;
		m_cameras.Remove(a_camera);
		if (wasTop && TopCamera != null)
		{
			// The removed placement still supplies the default duration, and the blend runs from
			// the current transform to the new top.
			StartBlend(a_camera, a_duration, a_delay, SmoothEase);
		}
	}

	public void RemoveAll()
	{
		// With the stack empty, ApplyBlend returns early, so the camera is left wherever it was.
		m_cameras.Clear();
		StopCurrentBlend();
	}

	// ends the blend where it is: the camera jumps to the top placement
	public void StopCurrentBlend()
	{
		m_blendEase = null;
		ApplyBlend();
	}

	/// <summary>
	/// Meant to run as a coroutine. It yields one frame at a time until the delay and the blend
	/// have both passed.
	/// </summary>
	public IEnumerator WaitForBlend()
	{
		while (IsActiveCameraBlending)
		{
			yield return null;
		}
	}

	private void StartBlend(ICameraProperties a_camera, float a_duration, float a_delay, Func<float, float, float, float, float> a_ease)
	{
		// The blend starts from the live transform, so interrupting a blend midway continues
		// smoothly from that point.
		m_fromPosition = transform.position;
		m_fromRotation = transform.rotation;
		m_blendStartTime = Time.time + a_delay;
		// If the duration is zero and there is no delay, the blend is never active and the camera
		// snaps at once. IsActiveCameraBlending guards the division in the ease functions.
		m_blendDuration = a_duration < 0.0f ? (a_camera != null ? a_camera.EaseDuration : m_easeDuration) : a_duration;
		m_blendEase = a_ease;
		ApplyBlend();
	}

	private void LateUpdate()
	{
		ApplyBlend();
	}

	private void ApplyBlend()
	{
		ICameraProperties top = TopCamera;
		if (top == null)
		{
			return;
		}

		// the camera holds where it was through the delay, then blends over the duration
		float progress = 1.0f;
		if (IsActiveCameraBlending)
		{
			float time = Time.time - m_blendStartTime;
			// Example: a blend with delay 0.5 and duration 2 is started at time 10. At time 11,
			// time is 0.5, so the linear ease gives 0.25 and SmoothStep gives 0.15625.
			progress = time < 0.0f ? 0.0f : Mathf.Clamp01(m_blendEase(time, 0.0f, 1.0f, m_blendDuration));
		}
		// Once progress reaches 1, this keeps the transform on the top placement every frame,
		// following it if it moves.
		transform.position = Vector3.Lerp(m_fromPosition, top.Position, progress);
		transform.rotation = Quaternion.Slerp(m_fromRotation, top.Rotation, progress);
	}

	private static float LinearEase(float a_time, float a_from, float a_to, float a_duration)
	{
		return a_from + (a_to - a_from) * (a_time / a_duration);
	}

	private static float SmoothEase(float a_time, float a_from, float a_to, float a_duration)
	{
		return Mathf.SmoothStep(a_from, a_to, a_time / a_duration);
	}
}
