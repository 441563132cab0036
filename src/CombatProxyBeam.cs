/*
 * Draws a beam as a mesh and capsule trigger that grows from this transform toward a local offset
 * over a grow time. It passes targets entering the trigger to a parent, then fades and destroys
 * itself. Engage must run first, because it stores the parent, timings and index buffer. Update
 * has two phases keyed on m_expireTime. While it is null, SetProgress grows the beam and Expire
 * fires on life timeout or pending disengage. Once it is set, SetFade fades the mesh and Disengage
 * runs when it is fully faded and has no children. Targets entering mid-growth are queued until
 * progress reaches 1.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(CapsuleCollider))]
public class CombatProxyBeam : MonoBehaviour
{
	[SerializeField]
	private float m_meshWidth = 0.3f;

	[SerializeField]
	private float m_spacing = 0.4f;

	[SerializeField]
	private float m_effectSpacing = 0.5f;

	[SerializeField]
	private float m_fadeOut = 1f;
	[SerializeField]
	private EffectController m_effectPrefab;

	/// <summary>
	/// Targets that entered the trigger before growth finished. They are applied together when
	/// progress reaches 1, or dropped without any parent call if they exit first.
	/// </summary>
	private List<Targetable> m_delayedActivationTargets = new List<Targetable>();

	/// <summary>
	/// Targets already handed to the parent's Apply. Expire reverts every one of them.
	/// </summary>
	private List<Targetable> m_targets = new List<Targetable>();

	/// <summary>
	/// Eight vertices in four left/right rows along the beam. The 18 indices join them into three
	/// quads.
	/// </summary>
	private Vector3[] m_meshVertices = new Vector3[8];

	private Color[] m_meshColors = new Color[8];

	private Vector2[] m_meshUVs = new Vector2[8];

	private int[] m_meshIndices = new int[18];

	private ICombatProxyBeamParent m_parent;

	private Vector3 m_target;

	/// <summary>
	/// Null while growing. Expire sets it to the time fading began, which switches Update into the
	/// fade branch.
	/// </summary>
	private float? m_expireTime;

	/// <summary>
	/// Lifetime in seconds. Zero or less disables timed expiry, leaving PendingDisengage as the
	/// only trigger.
	/// </summary>
	private float m_life;

	private float m_growTime;

	private float m_time;

	private bool m_pendingDisengage;

	private List<EffectController> m_effects = new List<EffectController>();

	public float Spacing => m_spacing;

	public bool PendingDisengage
	{
		set
		{
			m_pendingDisengage = value;
		}
	}

	private CapsuleCollider Collider => GetComponent<CapsuleCollider>();

	private Mesh Mesh => GetComponent<MeshFilter>().mesh;

	private void Update()
	{
		if (m_expireTime.HasValue)
		{
			// Example: with m_fadeOut 1 and expiry 0.25 s ago, fade is 0.25 and the middle rows
			// get alpha 0.75.
			float fade = Mathf.Clamp01((Time.time - m_expireTime.Value) / m_fadeOut);
			SetFade(fade);
			// Any child transform, such as effect instances parented here by SetProgress, keeps
			// the faded beam alive until it is gone.
			if (fade == 1f && base.transform.childCount == 0)
			{
				Disengage();
			}
		}
		else
		{
			// Example: with grow time 2 and 0.5 s elapsed, progress is 0.25, so a quarter of the
			// target length is drawn.
			float progress = Mathf.Clamp01((Time.time - m_time) / m_growTime);
			SetProgress(progress);
			if (m_delayedActivationTargets.Count > 0 && progress == 1f)
			{
				foreach (Targetable delayedActivationTarget in m_delayedActivationTargets)
				{
					Apply(delayedActivationTarget);
				}
				m_delayedActivationTargets.Clear();
			}
			// Expire sets m_expireTime, so this branch is left for good after one call.
			if (m_pendingDisengage || (m_life > 0f && Time.time - m_time > m_life))
			{
				Expire();
			}
		}
	}

	private void OnTriggerEnter(Collider a_other)
	{
		if (!m_expireTime.HasValue)
		{
			Targetable targetable = TargetUtils.GetTargetable(a_other);
			if (targetable != null)
			{
				// Once growth is over, the target is applied at once. Otherwise it waits in the
				// delayed list for Update to see full progress.
				if (Time.time - m_time > m_growTime)
				{
					Apply(targetable);
				}
				else
				{
					m_delayedActivationTargets.Add(targetable);
				}
			}
		}
	}

	private void OnTriggerExit(Collider a_other)
	{
		if (!m_expireTime.HasValue)
		{
			Targetable targetable = TargetUtils.GetTargetable(a_other);
			if (targetable != null)
			{
				// A target still queued was never applied, so it is only dequeued and the parent
				// is not asked to revert it.
				if (!m_delayedActivationTargets.Contains(targetable))
				{
					Revert(targetable);
				}
				else
				{
					m_delayedActivationTargets.Remove(targetable);
				}
			}
		}
	}

	/// <summary>
	/// Only stores the offset. Mesh and collider pick it up on the next SetProgress, which Update
	/// calls only while not expiring.
	/// </summary>
	public void UpdateTarget(Vector3 a_target)
	{
		m_target = a_target;
	}

	/// <summary>
	/// a_target is the beam end in this object's local space, since SetProgress uses it for local
	/// vertices and the collider centre.
	/// </summary>
	public void Engage(ICombatProxyBeamParent a_parent, Vector3 a_target, float a_life, float a_growTime)
	{
		m_parent = a_parent;
		m_target = a_target;
		m_life = a_life;
		m_growTime = a_growTime;
		m_time = Time.time;
		InitMesh();
		SetProgress(0f);
	}

	public void Disengage()
	{
		// Lets the parent drop its reference before the fields are reset and the object destroyed.
		m_parent.RemoveBeam(this);
		m_parent = null;
		m_delayedActivationTargets.Clear();
		m_pendingDisengage = false;
		m_expireTime = null;
		ObjectUtils.Destroy(base.gameObject);
	}

	private void Apply(Targetable a_target)
	{
		m_targets.Add(a_target);
		m_parent.Apply(this, a_target);
	}

	private void Revert(Targetable a_target)
	{
		m_targets.Remove(a_target);
		// With RevertOnExit false, the parent keeps its effect on the target, but the target still
		// leaves m_targets.
		if (m_parent.RevertOnExit)
		{
			m_parent.Revert(this, a_target);
		}
	}

	/// <summary>
	/// Triangles (0,1,2)(1,3,2), (2,3,4)(3,5,4) and (4,5,6)(5,7,6) join rows 0-1, 2-3, 4-5 and 6-7
	/// into consecutive quads.
	/// </summary>
	private void InitMesh()
	{
		m_meshIndices[0] = 0;
		m_meshIndices[1] = 1;
		m_meshIndices[2] = 2;
		m_meshIndices[3] = 1;
		m_meshIndices[4] = 3;
		m_meshIndices[5] = 2;
		m_meshIndices[6] = 2;
		m_meshIndices[7] = 3;
		m_meshIndices[8] = 4;
		m_meshIndices[9] = 3;
		m_meshIndices[10] = 5;
		m_meshIndices[11] = 4;
		m_meshIndices[12] = 4;
		m_meshIndices[13] = 5;
		m_meshIndices[14] = 6;
		m_meshIndices[15] = 5;
		m_meshIndices[16] = 7;
		m_meshIndices[17] = 6;
	}

	private void SetProgress(float a_progress)
	{
		float length = m_target.magnitude * a_progress;
		if (m_effectPrefab != null)
		{
			// Adds one effect per started spacing along local forward. Example: length 1.2 and
			// spacing 0.5 give ceil(2.4) = 3 effects, at z 0.5, 1.0 and 1.5.
			int effectCount = Mathf.CeilToInt(length / m_effectSpacing);
			while (effectCount > m_effects.Count)
			{
				float z = (float)(m_effects.Count + 1) * m_effectSpacing;
				EffectController item = ObjectUtils.Instantiate(m_effectPrefab, base.transform, true);
				item.transform.localPosition = Vector3.forward * z;
				item.transform.rotation = Quaternion.Euler(0f, item.transform.rotation.eulerAngles.y, 0f);
				m_effects.Add(item);
			}
			// When the count drops, effects are removed from the far end first.
			while (m_effects.Count > effectCount && m_effects.Count > 0)
			{
				EffectController instance = m_effects[m_effects.Count - 1];
				ObjectUtils.Destroy(instance);
				m_effects.RemoveAt(m_effects.Count - 1);
			}
		}
		CapsuleCollider collider = Collider;
		collider.height = length;
		// The capsule spans the grown segment, with height equal to its length and centre at its
		// midpoint.
		collider.center = m_target * (a_progress * 0.5f);
		Mesh mesh = Mesh;
		mesh.Clear();
		Vector3 vector = m_target * a_progress;
		Vector3 zero = Vector3.zero;
		// End cap of half the mesh width, limited to half the full target length. Rows sit at 0,
		// the cap, length minus the cap, and the length.
		Vector3 vector2 = Vector3.forward * (Mathf.Min(m_meshWidth, m_target.magnitude) * 0.5f);
		Vector3 vector3 = vector - vector2;
		Vector3 vector4 = vector;
		float value = 0f;
		float value2 = 0f;
		float value3 = 1f;
		float value4 = 1f;
		// V maps each row's depth onto 0..1 along the grown length. Example: width 0.3 and length
		// 3 give a cap of 0.15 and v of 0, 0.05, 0.95, 1. At zero depth the defaults 0, 0, 1, 1
		// are kept.
		if (vector4.z > 0f)
		{
			value2 = vector2.z / vector4.z;
			value3 = vector3.z / vector4.z;
		}
		Vector3 b = Vector3.left * (m_meshWidth * 0.5f);
		Vector3 b2 = Vector3.right * (m_meshWidth * 0.5f);
		m_meshVertices[0] = zero + b;
		m_meshVertices[1] = zero + b2;
		m_meshVertices[2] = vector2 + b;
		m_meshVertices[3] = vector2 + b2;
		m_meshVertices[4] = vector3 + b;
		m_meshVertices[5] = vector3 + b2;
		m_meshVertices[6] = vector4 + b;
		m_meshVertices[7] = vector4 + b2;
		// The end rows are transparent and the middle rows opaque, so the beam blends in over each
		// cap.
		m_meshColors[0] = new Color(1f, 1f, 1f, 0f);
		m_meshColors[1] = new Color(1f, 1f, 1f, 0f);
		m_meshColors[2] = Color.white;
		m_meshColors[3] = Color.white;
		m_meshColors[4] = Color.white;
		m_meshColors[5] = Color.white;
		m_meshColors[6] = new Color(1f, 1f, 1f, 0f);
		m_meshColors[7] = new Color(1f, 1f, 1f, 0f);
		m_meshUVs[0] = new Vector2(0f, value);
		m_meshUVs[1] = new Vector2(1f, value);
		m_meshUVs[2] = new Vector2(0f, value2);
		m_meshUVs[3] = new Vector2(1f, value2);
		m_meshUVs[4] = new Vector2(0f, value3);
		m_meshUVs[5] = new Vector2(1f, value3);
		m_meshUVs[6] = new Vector2(0f, value4);
		m_meshUVs[7] = new Vector2(1f, value4);
		mesh.vertices = m_meshVertices;
		mesh.colors = m_meshColors;
		mesh.uv = m_meshUVs;
		mesh.triangles = m_meshIndices;
	}

	private void SetFade(float a_progress)
	{
		// Only the middle rows fade, since the end rows are already transparent. The mesh built by
		// SetProgress is reused.
		Color color = new Color(1f, 1f, 1f, 1f - a_progress);
		m_meshColors[0] = new Color(1f, 1f, 1f, 0f);
		m_meshColors[1] = new Color(1f, 1f, 1f, 0f);
		m_meshColors[2] = color;
		m_meshColors[3] = color;
		m_meshColors[4] = color;
		m_meshColors[5] = color;
		m_meshColors[6] = new Color(1f, 1f, 1f, 0f);
		m_meshColors[7] = new Color(1f, 1f, 1f, 0f);
		Mesh mesh = Mesh;
		mesh.colors = m_meshColors;
	}

	private void Expire()
	{
		m_expireTime = Time.time;
		// Revert removes its argument from m_targets, so taking index 0 each pass empties the
		// list.
		EffectUtils.Stop<CombatProxyBeam>(this);
		while (m_targets.Count > 0)
		{
			Revert(m_targets[0]);
		}
	}
}
