/*
 * Builds a physics copy of a skinned character and makes it follow the source pose until it is
 * released. Init pairs bones by name and hides the copy. While paired, each LateUpdate snaps the
 * copy to the source and records per-frame velocities. Activate hands those velocities to the
 * rigidbodies, stops following, shows the copy, then fades and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoblinFlail : MonoBehaviour
{
	public class Bone
	{
		public Transform Source;
		public Transform Target;
		private Rigidbody m_rigidbody;
		private Vector3 m_velocity;
		private Vector3 m_angularVelocity;

		public Bone(Transform a_source, Transform a_target)
		{
			Source = a_source;
			Target = a_target;
			m_rigidbody = a_target.GetComponent<Rigidbody>();
			if (m_rigidbody != null)
			{
				// The rigidbody is kept kinematic while following, so physics does not fight the
				// pose copied each frame.
				m_rigidbody.isKinematic = true;
			}

			a_target.position = a_source.position;
			a_target.rotation = a_source.rotation;
		}

		public void Update()
		{
			// With no time step there is no velocity to derive, and a division by zero is avoided.
			if (Time.deltaTime == 0.0f)
			{
				return;
			}

			Vector3 currPos = Source.position;
			Quaternion currRot = Source.rotation;
			Vector3 deltaPos = currPos - Target.position;
			Quaternion deltaRot = currRot * Quaternion.Inverse(Target.rotation);
			m_velocity = deltaPos / Time.deltaTime;
			Vector3 euler = deltaRot.eulerAngles;
			// Euler angles come back as 0–360, so wrapping to ±180 keeps small turns small: 350°
			// becomes -10°.
			euler.x = Mathf.DeltaAngle(0.0f, euler.x);
			euler.y = Mathf.DeltaAngle(0.0f, euler.y);
			euler.z = Mathf.DeltaAngle(0.0f, euler.z);
			m_angularVelocity = euler / Time.deltaTime;

			Target.position = currPos;
			Target.rotation = currRot;
		}

		public void Activate(float a_velocityScale, float a_angularVelocityScale, float a_maxVelocity)
		{
			if (m_rigidbody != null)
			{
				m_rigidbody.isKinematic = false;
				// Velocity is scaled and then clamped: 8 m/s with scale 2 and max 10 gives 10.
				m_rigidbody.velocity = Vector3.ClampMagnitude(m_velocity * a_velocityScale, a_maxVelocity);
				m_rigidbody.angularVelocity = m_angularVelocity * a_angularVelocityScale;
			}
		}
	}

	[SerializeField]
	private SkinnedMeshRenderer m_renderer;
	[SerializeField]
	private float m_velocityScale = 1.0f;
	[SerializeField]
	private float m_angularVelocityScale = 1.0f;
	[SerializeField]
	private float m_maxVelocity = 10.0f;
	[SerializeField]
	private float m_fadeDelay = 5.0f;
	[SerializeField]
	private float m_fadeDuration = 1.0f;

	private List<Bone> m_bones = new List<Bone>();

	private void LateUpdate()
	{
		for (int i = 0; i < m_bones.Count; i++)
		{
			Bone bone = m_bones[i];
			bone.Update();
		}
	}

	public void Init(Transform a_source)
	{
		SkinnedMeshRenderer sourceRenderer = a_source.GetComponent<SkinnedMeshRenderer>();
		InitBone(sourceRenderer.rootBone, m_renderer.rootBone);
		m_renderer.enabled = false;
	}

	public void Activate()
	{
		for (int i = 0; i < m_bones.Count; i++)
		{
			Bone bone = m_bones[i];
			bone.Activate(m_velocityScale, m_angularVelocityScale, m_maxVelocity);
		}
		// Clearing the list stops LateUpdate from snapping the bones, so physics takes over.
		m_bones.Clear();
		m_renderer.enabled = true;
		StartCoroutine(Fade());
	}

	private void InitBone(Transform a_source, Transform a_target)
	{
		m_bones.Add(new Bone(a_source, a_target));
		// Only target children whose source has a same-named child are paired. An unmatched child
		// and its whole subtree are not tracked.
		foreach (Transform bone in a_target)
		{
			Transform sourceBone = ObjectUtils.FindChild(a_source, bone.name);
			if (sourceBone != null)
			{
				InitBone(sourceBone, bone);
			}
		}
	}

	private IEnumerator Fade()
	{
		yield return new WaitForSeconds(m_fadeDelay);

		Material[] materials = m_renderer.materials;
		foreach (Material material in materials)
		{
			material.EnableKeyword("FADEOUT_ON");
		}

		float time = Time.time;
		// t rises from 0 toward 1 over m_fadeDuration, then the object is destroyed.
		while (Time.time - time < m_fadeDuration)
		{
			float t = (Time.time - time) / m_fadeDuration;
			foreach (Material material in materials)
			{
				material.SetFloat("_FadeoutStrength", t);
			}
			yield return null;
		}

		Destroy(gameObject);
	}
}
