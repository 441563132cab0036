/*
 * Spawns pooled copies of an EffectController prefab on a Model when an event name matches the
 * configured start event, and tears them down when it matches the stop event. Controllers spawned
 * by one start are grouped in an EffectInstance stored on the model. That instance exists only
 * when there is a stop event or a minimum duration, and the EffectManager also tracks it when
 * there is a minimum duration so it can be released once time runs out. Static switches suppress
 * non-essential or gore effects everywhere, and the model's callback and a static callback are
 * told of each spawned controller.
 */
using UnityEngine;

public class Effect : MonoBehaviour, IEffect
{
	/// <summary>
	/// If one name is both the start and the stop event, the effect is started and then immediately
	/// stopped in the same call.
	/// </summary>
	public void Trigger(string a_event, Model a_model, EffectContext? a_context, EffectController.EffectChannel a_channelsTriggered)
	{
		if (this.m_nonEssentialEffect && Effect.DisableNonEssentialEffects)
		{
			return;
		}
		if (this.m_isGore && Effect.DisableGoreEffects)
		{
			return;
		}
		if (this.m_startEvent == a_event)
		{
			this.StartEffect(a_model, a_context);
		}
		if (this.m_stopEvent == a_event)
		{
			this.StopEffect(a_model);
		}
	}

	private void StartEffect(Model a_model, EffectContext? a_context)
	{
		// Reads the instance this effect already has on the model, if any, so a repeated start can
		// reuse it.
		EffectInstance effectInstance = a_model.GetEffectInstance(this);
		// Spawns when multiple starts are allowed or no instance exists yet; otherwise the start
		// only adds a reference to the existing instance.
		if (!(!this.m_allowMultiple) || effectInstance == null)
		{
			// Per-frame cap: the counter resets on the first call of a new frame. With a limit of
			// 2, the third start in one frame sees countBefore 2 and returns. The counter rises
			// even for rejected calls.
			if (this.m_limitPerFrame > 0)
			{
				if (Time.frameCount != this.m_limitFrameCount)
				{
					this.m_limitFrameCount = Time.frameCount;
					this.m_countTowardsLimit = 0;
				}
				int countBefore;
				this.m_countTowardsLimit = (countBefore = this.m_countTowardsLimit) + 1;
				if (countBefore >= this.m_limitPerFrame)
				{
					return;
				}
			}
			int nodeCount = this.m_nodes.Length;
			// With no stop event and no minimum duration, no instance is created and controllers
			// are spawned with a null instance, so nothing tracks them for stopping. Capacity is
			// the node count, or 1 when no nodes are listed.
			if (effectInstance == null && (this.HasStopEvent || this.m_minimumDuration > 0f))
			{
				effectInstance = new EffectInstance(this, a_model, (nodeCount <= 0) ? 1 : nodeCount);
				a_model.Add(effectInstance);
				if (this.m_minimumDuration > 0f)
				{
					EffectManager.Instance.Add(effectInstance);
				}
			}
			if (nodeCount > 0)
			{
				for (int i = 0; i < nodeCount; i++)
				{
					string name = this.m_nodes[i];
					// A name that resolves to several nodes spawns one controller per node;
					// otherwise a single attach node is looked up.
					Transform[] nodes = a_model.FindMultiAttachNode(name);
					if (nodes != null)
					{
						for (int j = 0; j < nodes.Length; j++)
						{
							this.StartEffect(effectInstance, a_model, nodes[j], a_context);
						}
					}
					else
					{
						Transform effectTransform = a_model.FindAttachNode(name);
						this.StartEffect(effectInstance, a_model, effectTransform, a_context);
					}
				}
			}
			else
			{
				// With no nodes configured, the effect is spawned on the model's own transform.
				Transform effectTransform2 = a_model.transform;
				this.StartEffect(effectInstance, a_model, effectTransform2, a_context);
			}
			// If nothing was spawned (no prefab, or the pool returned none), the empty instance is
			// dropped from the model and the manager again.
			if (effectInstance != null && effectInstance.IsEmpty)
			{
				a_model.Remove(effectInstance);
				if (this.m_minimumDuration > 0f)
				{
					EffectManager.Instance.Remove(effectInstance);
				}
			}
		}
		else if (this.m_referenceCount)
		{
			effectInstance.AddReference();
		}
	}

	private void StartEffect(EffectInstance a_effectInstance, Model a_model, Transform a_effectTransform, EffectContext? a_context)
	{
		EffectController effectController = this.m_effectController;
		if (effectController == null)
		{
			return;
		}
		// None spawns unparented but still at the node's pose; PositionOnly takes the model's
		// rotation, and RotationOnly takes the model's position. Context values override both.
		Transform effectTransform = (this.m_attachment == Effect.Attachment.None) ? null : a_effectTransform;
		Vector3 position = (this.m_attachment != Effect.Attachment.RotationOnly) ? a_effectTransform.position : a_model.transform.position;
		Quaternion rotation = (this.m_attachment != Effect.Attachment.PositionOnly) ? a_effectTransform.rotation : a_model.transform.rotation;
		if (a_context != null)
		{
			if (a_context.Value.Position != null)
			{
				position = a_context.Value.Position.Value;
			}
			if (a_context.Value.Rotation != null)
			{
				rotation = a_context.Value.Rotation.Value;
			}
		}
		EffectController effectController2;
		// A plain reference test; a null effectTransform means a world-space spawn at the computed
		// pose.
		if (object.ReferenceEquals(effectTransform, null))
		{
			effectController2 = (PoolManager.Instance[effectController].Get(position, rotation) as EffectController);
		}
		else
		{
			effectController2 = (PoolManager.Instance[effectController].Get(effectTransform) as EffectController);
			// When parented, the pool places the object at the node, so context overrides are
			// written to the spawned transform afterwards.
			if (a_context != null)
			{
				if (a_context.Value.Position != null)
				{
					effectController2.transform.position = a_context.Value.Position.Value;
				}
				if (a_context.Value.Rotation != null)
				{
					effectController2.transform.rotation = a_context.Value.Rotation.Value;
				}
			}
		}
		if (object.ReferenceEquals(effectController2, null))
		{
			return;
		}
		// Gives the spawned hierarchy the layer of the node it is attached to.
		ObjectUtils.SetLayerRecursively(effectController2.gameObject, 0, a_effectTransform.gameObject.layer);
		// Init links the controller to the instance and starts its partial-attachment coroutine,
		// so it must run after the object is placed.
		effectController2.Init(a_effectInstance, this.m_attachment, a_model, a_context);
		if (a_model.OnEffect != null)
		{
			a_model.OnEffect(a_model, effectController2);
		}
		if (Effect.m_onEffect != null)
		{
			Effect.m_onEffect(this, a_model, effectController2);
		}
	}

	private void StopEffect(Model a_model)
	{
		// A stop with no instance on the model does nothing.
		EffectInstance effectInstance = a_model.GetEffectInstance(this);
		if (effectInstance != null)
		{
			// The instance is only torn down once CanRemove holds. If the minimum duration hasn't
			// passed yet, the EffectManager releases it in a later Update.
			effectInstance.RemoveReference();
			if (effectInstance.CanRemove)
			{
				effectInstance.RemoveAll(this.m_forceDestroyOnRemove);
				a_model.Remove(effectInstance);
				if (this.m_minimumDuration > 0f)
				{
					EffectManager.Instance.Remove(effectInstance);
				}
			}
		}
	}

	/// <summary>
	/// Maps both a missing prefab and an empty channel mask to Unassigned, so EffectSet always
	/// files the effect under some channel.
	/// </summary>
	public EffectController.EffectChannel GetChannels()
	{
		EffectController effectController = this.EffectController;
		if (effectController == null)
		{
			return EffectController.EffectChannel.Unassigned;
		}
		EffectController.EffectChannel result;
		if ((result = effectController.GetChannel()) == EffectController.EffectChannel.None)
		{
			return EffectController.EffectChannel.Unassigned;
		}
		return result;
	}

	public static bool DisableNonEssentialEffects { get; set; }

	public static bool DisableGoreEffects { get; set; }

	public static Effect.EffectDelegate OnEffect
	{
		get
		{
			return Effect.m_onEffect;
		}
		set
		{
			Effect.m_onEffect = value;
		}
	}

	[SerializeField]
	private string m_startEvent;

	[SerializeField]
	private string m_stopEvent;

	[SerializeField]
	private EffectController m_effectController;

	[SerializeField]
	private string[] m_nodes;

	/// <summary>
	/// Defaults to following both the position and the rotation of the node.
	/// </summary>
	[SerializeField]
	private Effect.Attachment m_attachment = Effect.Attachment.PositionAndRotation;

	/// <summary>
	/// When set, extra starts on a single instance are counted against stops.
	/// </summary>
	[SerializeField]
	private bool m_referenceCount = true;

	[SerializeField]
	private float m_minimumDuration;

	[SerializeField]
	private int m_limitPerFrame;

	[SerializeField]
	private bool m_allowMultiple;

	[SerializeField]
	private bool m_forceDestroyOnRemove;

	[SerializeField]
	private bool m_nonEssentialEffect;

	[SerializeField]
	private bool m_isGore;

	private static Effect.EffectDelegate m_onEffect;

	/// <summary>
	/// The frame number that m_countTowardsLimit belongs to.
	/// </summary>
	private int m_limitFrameCount;

	private int m_countTowardsLimit;

	public string StartEvent
	{
		get
		{
			return this.m_startEvent;
		}
	}

	public string StopEvent
	{
		get
		{
			return this.m_stopEvent;
		}
	}

	public EffectController EffectController
	{
		get
		{
			return this.m_effectController;
		}
	}

	public float MinimumDuration
	{
		get
		{
			return this.m_minimumDuration;
		}
	}

	public bool ForceDestroyOnRemove
	{
		get
		{
			return this.m_forceDestroyOnRemove;
		}
	}

	public bool HasStopEvent
	{
		get
		{
			// A null or empty stop event counts as having none.
			return !string.IsNullOrEmpty(this.m_stopEvent);
		}
	}

	public Effect.Attachment AttachmentType
	{
		get
		{
			return this.m_attachment;
		}
		set
		{
			this.m_attachment = value;
		}
	}

	public bool IsGore
	{
		get
		{
			return this.m_isGore;
		}
		set
		{
			this.m_isGore = value;
		}
	}

	public enum Attachment
	{
		None,
		PositionOnly,
		RotationOnly,
		PositionAndRotation
	}

	public delegate void EffectDelegate(Effect a_effect, Model a_model, EffectController a_instance);
}
