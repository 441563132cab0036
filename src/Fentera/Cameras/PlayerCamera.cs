/*
 * Keeps a stack of camera properties and each LateUpdate eases this object's transform toward the
 * topmost one, then hands the transform to every registered modifier. Add pushes a camera, moving
 * it to the top if it is already present, and restarts the blend timer; Remove restarts the timer
 * only when the removed camera was on top. StartBlend, IsActiveCameraBlending and LateUpdate all
 * share the blend end time. Awake sets Instance, and OnDestroy clears it only while it still
 * points at this object.
 */
using System.Collections.Generic;
using Fentera.PostProcess;
using UnityEngine;

namespace Fentera.Cameras
{
	// The camera that follows the player in combat. Animated cameras are pushed on it and blended to;
	// camera modifiers (shakes) are applied on top each frame.
	public class PlayerCamera : MonoBehaviour, IModifiableCamera
	{
		public static PlayerCamera Instance { get; private set; }

		[SerializeField] private Camera m_camera;
		[SerializeField] private AudioListener m_listener;
		[SerializeField] private CameraFade m_cameraFade;
		[SerializeField] private EffectSet m_effectSet;
		[SerializeField] private Model m_model;
		[SerializeField] private Transform m_focalPointFarTransform;
		[SerializeField] private float m_easeDuration = 1.0f;

		private readonly List<ICameraProperties> m_cameras = new List<ICameraProperties>();
		private readonly List<ICameraModifier> m_cameraModifiers = new List<ICameraModifier>();
		private float m_blendEndTime;

		public Camera Camera { get { return m_camera; } }
		public AudioListener Listener { get { return m_listener; } }
		public CameraFade CameraFadeComponent { get { return m_cameraFade; } }
		public EffectSet EffectSet { get { return m_effectSet; } }
		public Model Model { get { return m_model; } }
		public Transform FocalPointFarTransform { get { return m_focalPointFarTransform; } }

		// what the camera looks at instead of the player while set
		public Transform FocalPointTransformOverride { get; set; }

		// while set, cameras are cut to rather than blended to
		public bool InstantBlend { get; set; }

		public float EaseDuration
		{
			get { return m_easeDuration; }
			set { m_easeDuration = value; }
		}

		public ICameraProperties TopCamera
		{
			// The last element is the top of the stack; this is null when the stack is empty, and
			// LateUpdate then leaves the position alone.
			get { return m_cameras.Count > 0 ? m_cameras[m_cameras.Count - 1] : null; }
		}

		public bool IsActiveCameraBlending
		{
			get { return Time.time < m_blendEndTime; }
		}

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		public void Add(ICameraProperties a_camera)
		{
			// Removing first keeps a single entry per camera, so adding a camera again moves it to
			// the top instead of listing it twice.
			m_cameras.Remove(a_camera);
			m_cameras.Add(a_camera);
			StartBlend();
		}

		public void Remove(ICameraProperties a_camera)
		{
			// This is read before the removal, because TopCamera already names the next camera
			// once this one is gone.
			bool wasTop = a_camera == TopCamera;
			m_cameras.Remove(a_camera);
			if (wasTop)
			{
				StartBlend();
			}
		}

		// the next blend starts from where the given camera is rather than from this camera
		public void SetBlendFrom(ICameraProperties a_camera)
		{
			// LateUpdate always lerps from the current transform, so placing the transform here
			// makes the next blend start from the given camera's pose.
			transform.position = a_camera.Position;
			transform.rotation = a_camera.Rotation;
		}

		public void Add(ICameraModifier a_modifier)
		{
			m_cameraModifiers.Add(a_modifier);
		}

		public void Remove(ICameraModifier a_modifier)
		{
			m_cameraModifiers.Remove(a_modifier);
		}

		public bool IsWithinFrustum(Bounds a_bounds)
		{
			Vector3 viewport = m_camera.WorldToViewportPoint(a_bounds.center);
			// Only the centre of the bounds is tested: z > 0 means it is in front of the camera,
			// and x and y must lie in the 0..1 viewport range. A large object whose centre is off
			// screen counts as outside.
			return viewport.z > 0.0f && viewport.x >= 0.0f && viewport.x <= 1.0f && viewport.y >= 0.0f && viewport.y <= 1.0f;
		}

		private void StartBlend()
		{
			// With InstantBlend the end time is now, so LateUpdate sees no time remaining, uses a
			// progress of 1 and cuts straight to the target.
			m_blendEndTime = InstantBlend ? Time.time : Time.time + m_easeDuration;
		}

		private void LateUpdate()
		{
			ICameraProperties top = TopCamera;
			if (top != null)
			{
				float remaining = m_blendEndTime - Time.time;
				// Each frame closes the share of the gap that this frame takes out of the time
				// left, so the camera reaches the target at the end time even if the target moves.
				// For example, with 0.3 s remaining and a frame of 0.1 s, progress is 0.1 / 0.4 =
				// 0.25. A zero or negative ease duration snaps straight to the target.
				float progress = remaining <= 0.0f || m_easeDuration <= 0.0f ? 1.0f : Time.deltaTime / (remaining + Time.deltaTime);
				transform.position = Vector3.Lerp(transform.position, top.Position, progress);
				transform.rotation = Quaternion.Slerp(transform.rotation, top.Rotation, progress);
			}
			// Modifiers run after the blend, so each one acts on the already blended pose.
			for (int i = 0; i < m_cameraModifiers.Count; i++)
			{
				m_cameraModifiers[i].Apply(transform);
			}
		}
	}
}
