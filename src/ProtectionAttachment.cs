/*
 * Shows a piece of protective gear as either unbroken or broken. SetState is the only public way
 * to change the state: it ignores a repeated state and otherwise calls Break or Fix, and each of
 * those ends by invoking its callback. Break does one of two things. It can detach this object and
 * make it a physics body pushed by the parent Controller's last hit. Otherwise it spawns a broken
 * prefab that is destroyed after a lifetime, and hides the unbroken model. GetImpulse turns the
 * hit's impulse settings into a force vector, and Fix shows the unbroken model again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProtectionAttachment : MonoBehaviour
{
	[SerializeField]
	private ProtectionAttachment.State m_initialState;

	[SerializeField]
	private Transform m_unbroken;

	[SerializeField]
	private Transform m_brokenPrefab;

	[SerializeField]
	private Transform m_brokenParent;

	[SerializeField]
	private bool m_breakSelf;

	[SerializeField]
	private string m_fixEffect;

	[SerializeField]
	private string m_breakEffect;

	[SerializeField]
	private float m_impulseScale = 0.1f;

	[SerializeField]
	private float m_brokenLifetime = 10f;

	[SerializeField]
	private bool m_hideOnBreak;

	/// <summary>
	/// Awake copies m_initialState here without calling Fix or Break, so no break or fix visuals
	/// are produced for the starting state.
	/// </summary>
	private ProtectionAttachment.State m_state;

	/// <summary>
	/// Spawned broken prefab, kept so the delayed CleanupBrokenInstance can destroy it; a later
	/// Break replaces the reference.
	/// </summary>
	private GameObject m_brokenInstance;

	public string FixEffect
	{
		get
		{
			return this.m_fixEffect;
		}
	}

	public string BreakEffect
	{
		get
		{
			return this.m_breakEffect;
		}
	}

	public ProtectionAttachment.StateChangeDelegate OnFix { get; set; }

	public ProtectionAttachment.StateChangeDelegate OnBreak { get; set; }

	public ProtectionAttachment.State CurrentState
	{
		get
		{
			return this.m_state;
		}
	}

	private void Awake()
	{
		this.m_state = this.m_initialState;
	}

	public void SetState(ProtectionAttachment.State a_state)
	{
		// An unchanged state returns with no side effects, so repeated calls with the same state
		// neither respawn debris nor re-fire the callbacks.
		if (this.m_state != a_state)
		{
			// The state is stored before Fix or Break run, so OnFix and OnBreak handlers already
			// see the new CurrentState.
			this.m_state = a_state;
			switch (a_state)
			{
			case ProtectionAttachment.State.Unbroken:
				this.Fix();
				break;
			case ProtectionAttachment.State.Broken:
				this.Break();
				break;
			}
		}
	}

	private void Break()
	{
		if (this.m_breakSelf)
		{
			// The Controller is looked up before unparenting, because after the next line this
			// object no longer sits under it.
			Controller parent = ObjectUtils.GetParent<Controller>(base.transform);
			base.transform.parent = null;
			if (this.m_hideOnBreak)
			{
				base.gameObject.SetActive(false);
			}
			else
			{
				// Turning off isKinematic hands the detached piece to the physics engine;
				// interpolation smooths its rendered motion.
				Rigidbody body = base.GetComponent<Rigidbody>();
				body.isKinematic = false;
				body.interpolation = RigidbodyInterpolation.Interpolate;
				SkinnedMeshRenderer skinnedMeshRenderer = base.GetComponent<SkinnedMeshRenderer>();
				if (skinnedMeshRenderer)
				{
					// The current skinned pose is baked into a static mesh on a child, so the
					// piece keeps its shape once it stops following the skeleton; the skinned
					// renderer is then disabled and the child gets its own BoxCollider.
					GameObject baked = new GameObject("baked");
					baked.transform.parent = base.gameObject.transform;
					baked.transform.SetPositionAndRotation(skinnedMeshRenderer.transform.position, base.gameObject.transform.rotation);
					MeshFilter meshFilter = baked.AddComponent<MeshFilter>();
					skinnedMeshRenderer.BakeMesh(meshFilter.mesh);
					skinnedMeshRenderer.enabled = false;
					MeshRenderer meshRenderer = baked.AddComponent<MeshRenderer>();
					baked.AddComponent<BoxCollider>();
					meshRenderer.sharedMaterials = skinnedMeshRenderer.sharedMaterials;
				}
				// Passing true includes inactive children, so every collider under the piece is
				// enabled.
				foreach (Collider collider in base.GetComponentsInChildren<Collider>(true))
				{
					collider.enabled = true;
				}
				// With no parent Controller there is no last hit to push from, so no impulse is
				// applied.
				if (parent != null)
				{
					Hit lastHitBy = parent.LastHitBy;
					Vector3 impulse = this.GetImpulse(lastHitBy);
					// Force is applied at the point on the body's bounds closest to the hit, which
					// adds spin as well as push.
					Vector3 position = body.ClosestPointOnBounds(lastHitBy.Position);
					body.AddForceAtPosition(impulse, position, ForceMode.Impulse);
				}
				// Renderer.materials returns per-renderer instances, so disabling RIM_ON affects
				// only this broken piece, not other users of the shared material.
				List<Renderer> renderers = new List<Renderer>();
				renderers.AddRange(base.GetComponentsInChildren<MeshRenderer>(true));
				renderers.AddRange(base.GetComponentsInChildren<SkinnedMeshRenderer>(true));
				List<Material> materials = new List<Material>();
				foreach (Renderer renderer2 in renderers)
				{
					materials.AddRange(renderer2.materials);
				}
				for (int i = 0; i < materials.Count; i++)
				{
					materials[i].DisableKeyword("RIM_ON");
				}
			}
		}
		else
		{
			BreakableDefinition breakableDefinition = null;
			if (this.m_brokenPrefab != null)
			{
				// The prefab is spawned under m_brokenParent, or under this transform when none is
				// set, and then detached so it no longer moves with the owner.
				Transform brokenParent = (!(this.m_brokenParent != null)) ? base.transform : this.m_brokenParent;
				this.m_brokenInstance = ObjectUtils.Instantiate(this.m_brokenPrefab, brokenParent, true).gameObject;
				this.m_brokenInstance.transform.parent = null;
				breakableDefinition = this.m_brokenInstance.GetComponent<BreakableDefinition>();
				// Schedules destruction of the debris after m_brokenLifetime seconds.
				base.Invoke("CleanupBrokenInstance", this.m_brokenLifetime);
			}
			if (this.m_unbroken != null)
			{
				this.m_unbroken.gameObject.SetActive(false);
			}
			if (breakableDefinition != null)
			{
				Controller parent3 = ObjectUtils.GetParent<Controller>(base.transform);
				if (parent3 != null)
				{
					Transform[] breakableImpulseBodies = breakableDefinition.GetBreakableImpulseBodies();
					// Only bodies listed by the BreakableDefinition are pushed, and all of them
					// share one impulse vector computed once from the last hit.
					if (breakableImpulseBodies.Length > 0)
					{
						Hit lastHitBy2 = parent3.LastHitBy;
						Vector3 impulse2 = this.GetImpulse(lastHitBy2);
						foreach (Transform transform in breakableImpulseBodies)
						{
							if (transform)
							{
								Rigidbody body = transform.GetComponent<Rigidbody>();
								if (body)
								{
									Vector3 position2 = body.ClosestPointOnBounds(lastHitBy2.Position);
									body.AddForceAtPosition(impulse2, position2, ForceMode.Impulse);
								}
							}
						}
					}
				}
			}
		}
		// OnBreak fires after either break path has run.
		if (this.OnBreak != null)
		{
			this.OnBreak(this);
		}
	}

	/// <summary>
	/// Returns zero when the hit has no effect. Otherwise the horizontal part of the push comes
	/// from the hit direction and the vertical part from the offset between the hit and this
	/// object. Example: Direction (1,0,0) and a normalized offset of (0,0.6,0.8) give (1,0.6,0),
	/// normalized to about (0.857,0.514,0). This is rotated by the impulse's pitch, yaw and roll,
	/// then scaled by Strength times m_impulseScale; Strength 20 with the default 0.1 gives length
	/// 2.
	/// </summary>
	private Vector3 GetImpulse(Hit lastHitBy)
	{
		Vector3 result = Vector3.zero;
		if (lastHitBy.Effect != null)
		{
			HitImpulse impulse = lastHitBy.Effect.Impulse;
			Quaternion rotation = Quaternion.Euler(impulse.Pitch, impulse.Yaw, impulse.Roll);
			Vector3 normalized = (base.transform.position - lastHitBy.Position).normalized;
			normalized = new Vector3(lastHitBy.Direction.x, normalized.y, lastHitBy.Direction.z).normalized;
			result = rotation * normalized * (impulse.Strength * this.m_impulseScale);
		}
		return result;
	}

	private void Fix()
	{
		if (this.m_unbroken != null)
		{
			this.m_unbroken.gameObject.SetActive(true);
			Animation component = this.m_unbroken.GetComponent<Animation>();
			if (component != null)
			{
				// Plays the fix clip only when the unbroken model carries an Animation component.
				component.Play("protectionAttachmentFix");
			}
		}
		if (this.OnFix != null)
		{
			this.OnFix(this);
		}
	}

	/// <summary>
	/// Called by name through Invoke; the null check skips debris that has already been destroyed.
	/// </summary>
	private void CleanupBrokenInstance()
	{
		if (this.m_brokenInstance != null)
		{
			UnityEngine.Object.Destroy(this.m_brokenInstance);
		}
	}

	public enum State
	{
		Unbroken,
		Broken
	}

	/// <summary>
	/// Receives the attachment whose state just changed.
	/// </summary>
	public delegate void StateChangeDelegate(ProtectionAttachment a_protectionAttachment);
}
