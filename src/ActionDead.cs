/*
 * Plays out an actor's death and, later, its revival. Begin either plays a death animation shaped
 * by the last hit, or switches the actor straight to Ragdoll, PuppetMaster or RagdollLink physics.
 * Process then pushes the actor along the hit direction and, on timers, disables the NavMeshAgent
 * and fades the renderers out. Animation events from the death state fire the die effect, a
 * delayed ragdoll switch and the hiding of a renderer group. Complete undoes the visible changes
 * and resurrects the Destroyable. Reanimate and the manual reanimate sequence both end in Complete
 * through OnReanimated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using RootMotion.Dynamics;
using Fentera;

public class ActionDead : Action
{
	/// <summary>
	/// Trigger name fired on the animator proxy; it is also the state that animation events must
	/// come from and the trigger reset in Complete.
	/// </summary>
	[SerializeField]
	private string m_animation = "Death";
	/// <summary>
	/// Size of the impulse along world forward given to the Ragdoll when a "ragdoll" animation
	/// event switches it.
	/// </summary>
	[SerializeField]
	private float m_animationRagdollImpulseStrength = 400.0f;

	/// <summary>
	/// Decides how Begin turns the actor against the hit and how the HitDirection parameter is
	/// snapped; Ignore leaves both untouched.
	/// </summary>
	[SerializeField]
	private ActionHit.Facing m_facing = ActionHit.Facing.FrontOrBack;

	/// <summary>
	/// When true, Process never pushes the actor, and Begin only stops the agent where it stands.
	/// </summary>
	[SerializeField]
	private bool m_ignoreMoving = true;

	/// <summary>
	/// Base push distance; Begin adds the hit's Impulse.Push to it to get m_pushDistance.
	/// </summary>
	[SerializeField]
	private float m_distance = 1.0f;

	/// <summary>
	/// Seconds for push progress to go from 0 to 1; later frames keep the curve's clamped final
	/// value.
	/// </summary>
	[SerializeField]
	private float m_duration = 0.5f;

	/// <summary>
	/// Maps push progress to the fraction of m_pushDistance covered; the result is clamped to 0..1.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_translationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

	/// <summary>
	/// When true, root motion moves the actor through the agent or transform; otherwise it moves
	/// only the animator's transform. A finisher with this false also disables the agent at once.
	/// </summary>
	[SerializeField]
	private bool m_applyDeltaMoveToActor;

	[SerializeField]
	private string m_dieEffect;

	/// <summary>
	/// Seconds after Begin before the agent is disabled; zero or less means 1 second.
	/// </summary>
	[SerializeField]
	private float m_turnOffNavmeshTimeOverride;

	/// <summary>
	/// Seconds after Begin before the fade-out starts, used only when there is no Ragdoll; zero or
	/// less means 2.5 seconds.
	/// </summary>
	[SerializeField]
	private float m_hideRenderersTime;

	/// <summary>
	/// Attach node names deactivated in Begin and reactivated in Complete.
	/// </summary>
	[SerializeField]
	private string[] m_attachmentsToHide;

	public Ragdoll Ragdoll
	{
		get { return m_ragdoll; }
	}

	public bool IsRagdollActive
	{
		get { return m_ragdoll.IsActive; }
	}

	private Controller Controller
	{
		get { return Actor.GetComponent<Controller>(); }
	}

	private Targetable Targetable
	{
		get { return Actor.GetComponent<Targetable>(); }
	}

	private Destroyable Destroyable
	{
		get { return Actor.GetComponent<Destroyable>(); }
	}

	private NavMeshAgent NavMeshAgent
	{
		get { return Actor.GetComponent<NavMeshAgent>(); }
	}

	private Ragdoll m_ragdoll;
	private PuppetMaster m_puppetMaster;
	private ModelTint m_modelTint;
	private NavMeshAgent m_navMeshAgent;
	private float m_time;
	private Vector3 m_direction;
	private bool m_isFinisher;
	private bool m_hasAnimatorMove;
	private Controller m_controller;
	/// <summary>
	/// Pending deadline; null means nothing is scheduled, and each one is cleared as soon as it
	/// fires.
	/// </summary>
	private float? m_turnOffNavMeshTime;
	private float? m_turnOffRenderersTime;
	/// <summary>
	/// Filled when the fade starts; ShowHiddenRenderers restores these lists and clears them.
	/// </summary>
	private List<Renderer> m_hiddenRenderers = new List<Renderer>();
	private List<Material> m_hiddenMaterials = new List<Material>();

	/// <summary>
	/// Ground-plane push direction, taken from the hit or from behind the actor; ClampAngleToFacing
	/// can rotate it.
	/// </summary>
	private Vector3 m_moveDirection;

	private float m_pushDistance;
	/// <summary>
	/// Push distance already applied, so that MoveToProgress moves only by the difference each
	/// frame.
	/// </summary>
	private float m_lastDistance;

	/// <summary>
	/// Makes the links switch only once per death; Complete clears it.
	/// </summary>
	private bool m_ragdollLinksDropped;

	/// <summary>
	/// Lets a repeated "ragdoll" event restart the delayed switch instead of running two at once.
	/// </summary>
	private Coroutine m_ragdollCoroutine;

	/// <summary>
	/// Keeps the "die" effect to one firing per Begin, whether it comes from Begin, an event or
	/// DoRagdoll.
	/// </summary>
	private bool m_dieEffectFired;

	protected override void Start()
	{
		base.Start();

		m_controller = Controller;
		// Needs an actor Controller with a Model; the Ragdoll and PuppetMaster found here choose
		// the death path used in Begin.
		m_ragdoll = m_controller.Model.GetComponentInChildren<Ragdoll>();
		m_puppetMaster = m_controller.Model.GetComponentInChildren<PuppetMaster>();
		m_modelTint = m_controller.Model.GetComponent<ModelTint>();
		m_navMeshAgent = NavMeshAgent;
	}

	public override bool Begin()
	{
		if (!base.Begin())
			return false;

		m_time = Time.time;
		m_isFinisher = false;
		m_hasAnimatorMove = false;
		m_dieEffectFired = false;

		// For example, an override of 0 disables the agent 1 second after Begin.
		m_turnOffNavMeshTime = Time.time + (m_turnOffNavmeshTimeOverride > 0.0f ? m_turnOffNavmeshTimeOverride : 1.0f);
		// Without a Ragdoll the body is faded out; a finisher further down can also set this
		// timer.
		if (m_ragdoll == null)
			m_turnOffRenderersTime = Time.time + (m_hideRenderersTime > 0.0f ? m_hideRenderersTime : 2.5f);

		m_controller.SetIndicatorsVisible(false);

		if (m_controller != null)
		{
			if (!string.IsNullOrEmpty(m_dieEffect))
				m_controller.EffectSet.Trigger(m_dieEffect, m_controller.Model);
			
			bool animateDeath = m_controller.AnimateDeath;
			// A prone actor not killed by a finisher skips the animation when a physics rig
			// exists. Setting m_hasAnimatorMove makes the step below stop the agent instead of
			// pushing.
			if (m_controller.IsProne() && !m_controller.Animator.Animator.GetBool("LastHitWasFinisher"))
			{
				if (m_ragdoll != null || m_puppetMaster != null)
				{
					animateDeath = false;
					m_hasAnimatorMove = true;
				}
			}

			if (animateDeath)
			{
				AnimatorProxy animatorProxy = m_controller.Animator;
				if (animatorProxy != null && !string.IsNullOrEmpty(m_animation))
				{
					Animator animator = animatorProxy.Animator;

					// Setup hit direction here since it's needed to play the
					// correct animation variant
					var hit = m_controller.LastHitBy;
					var lastHitByDirection = m_controller.LastHitByDirection;
					if (animator != null)
					{
						var animatorMove = animator.GetComponent<AnimatorMove>();
						if (animatorMove != null)
						{
							animatorMove.OnMove += OnDeltaMove;
							m_hasAnimatorMove = true;
						}

						// Defaults for a front, level hit; they stay in place when there is no hit
						// effect.
						animatorProxy.SetFloat(Animator.StringToHash("HitDirection"), 0.0f);
						animatorProxy.SetFloat(Animator.StringToHash("HitDirectionVertical"), 1.0f);
					}
					if (hit.Effect != null && animator != null)
					{
						var hitEffect = new StimulusHit(hit.Effect, lastHitByDirection);
						float sideAngle = hitEffect.CalculateAngle(ActorTransform, m_facing != ActionHit.Facing.Ignore);
						
						// Vertical (up/down) hit direction by calculating which vertical cone the
						// hit origin is inside of relative to the actor
						float verticalDirection = 1.0f;
						if (hitEffect.Effect != null)
							verticalDirection = hitEffect.CalculateVerticalDirection();
						
						// The vertical part is dropped so that facing and the push stay on the
						// ground plane.
						var dir = hit.Direction;
						dir.y = 0.0f;
						dir.Normalize();
						
						m_moveDirection = dir;

						// Must run after m_moveDirection is set, because a front hit from the side
						// rotates it by 20 degrees.
						sideAngle = ClampAngleToFacing(sideAngle, hitEffect.Effect.Direction, dir);

						// For example, m_distance 1.0 plus a push of 0.5 gives a total of 1.5
						// units.
						m_pushDistance = m_distance + hit.Effect.Impulse.Push;

						animatorProxy.SetFloat(Animator.StringToHash("HitDirection"), sideAngle);
						animatorProxy.SetFloat(Animator.StringToHash("HitDirectionVertical"), verticalDirection);

						m_isFinisher = animator.GetBool("LastHitWasFinisher");

						if (m_isFinisher && m_controller.FinisherHideRenderersTime > 0.0f)
							m_turnOffRenderersTime = Time.time + m_controller.FinisherHideRenderersTime;

						// A finisher without actor root motion must not be held by the agent, so
						// the agent is turned off at once.
						if (m_isFinisher && !m_applyDeltaMoveToActor)
							m_navMeshAgent.enabled = false;

						var actor = ActorTransform;
						if (m_facing != ActionHit.Facing.Ignore)
						{
							var rot = ActorTransform.rotation;
							var frontRot = Quaternion.LookRotation(-dir);
							var backRot = Quaternion.LookRotation(dir);
							switch (m_facing)
							{
								case ActionHit.Facing.Front:
									rot = frontRot;
									break;

								case ActionHit.Facing.Back:
									rot = backRot;
									break;

								// Non-finishers take whichever of facing the hit or facing away is
								// nearer. For example, an actor 30 degrees from frontRot is 150
								// degrees from backRot, so front wins. A finisher uses a nonzero
								// FinisherDirection to mean back.
								case ActionHit.Facing.FrontOrBack:
									if (m_isFinisher)
										rot = animator.GetFloat("FinisherDirection") != 0.0f ? backRot : frontRot;
									else
									{
										float frontAngle = Mathf.Abs(Quaternion.Angle(rot, frontRot));
										float backAngle = Mathf.Abs(Quaternion.Angle(rot, backRot));
										rot = frontAngle > backAngle ? backRot : frontRot;
									}
									break;
							}

							if (actor.rotation != rot)
								actor.rotation = rot;
						}
					}

					animatorProxy.Trigger(m_animation);

					AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
					// This subscription is removed in Complete, but only while AnimateDeath is
					// still true.
					animatorEvents.OnAnimationEvent += OnAnimationEvent;
				}
			}
			else
			{
				// Physics path. The impulse is the hit's Pitch/Yaw/Roll rotation times strength,
				// applied to world forward when Override is set and to the hit direction
				// otherwise. For example, zero angles, strength 10 and direction (1,0,0) give
				// (10,0,0).
				Vector3 impulse = Vector3.zero;

				var hit = m_controller.LastHitBy;
				if (hit.Effect != null)
				{
					var hitImpulse = hit.Effect.Impulse;
					Quaternion rot = Quaternion.Euler(hitImpulse.Pitch, hitImpulse.Yaw, hitImpulse.Roll);
					if (hitImpulse.Override)
						impulse = rot * Vector3.forward * hitImpulse.Strength;
					else
						impulse = rot * hit.Direction * hitImpulse.Strength;
				}

				if (m_ragdoll != null)
				{
					m_ragdoll.SwitchToRagdoll(hit.Position, impulse, false);
				}

				if (m_puppetMaster != null)
				{
					// AnimateDeath is true here only for the prone case above. That case applies
					// the impulse with no blend; otherwise there is a 0.3 second blend and no
					// impulse.
					bool apply = m_controller.AnimateDeath;
					StartCoroutine(SwitchToPuppetMaster(m_puppetMaster, apply ? 0.0f : 0.3f, apply, hit.Position, impulse));
				}
				else
				{
					// Without a PuppetMaster, every link's body is made non-kinematic and its
					// colliders are enabled.
					RagdollLink[] links = m_controller.Model.GetComponentsInChildren<RagdollLink>();
					foreach (var link in links)
					{
						Rigidbody rigidbody = link.GetComponent<Rigidbody>();
						Collider[] colliders = link.GetComponents<Collider>();

						rigidbody.isKinematic = false;
						rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

						foreach (var collider in colliders)
							collider.enabled = true;
					}
				}

				if (m_navMeshAgent != null)
				{
					// The timer is cleared because the agent is already off.
					m_turnOffNavMeshTime = null;
					m_navMeshAgent.enabled = false;
				}

				OnDie();
			}
		}

		if (m_ignoreMoving || m_hasAnimatorMove)
		{
			if (m_navMeshAgent != null && m_navMeshAgent.isActiveAndEnabled)
			{
				m_navMeshAgent.SetDestination(ActorTransform.position);
				m_navMeshAgent.isStopped = true;
			}
		}
		else
		{
			var actor = ActorTransform;
			// The fallback push goes straight backward from the actor's facing, on the ground
			// plane.
			m_direction = actor.forward * -1.0f;
			m_direction.y = 0.0f;
			m_direction.Normalize();

			m_moveDirection = m_direction;

			m_navMeshAgent.SetDestination(actor.position);
			m_navMeshAgent.isStopped = true;
		}

		Destroyable.OnActorDie();

		if (m_modelTint != null)
			m_modelTint.Tint(true);

		HideAttachments();

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
			return false;

		// Progress passes 1 after m_duration; for example, 0.25 s into a 0.5 s duration gives 0.5.
		float progress = (Time.time - m_time) / m_duration;
		var actor = ActorTransform;

		// Finishers and root-motion deaths do their own movement, so the scripted push is skipped.
		if (!m_ignoreMoving && !m_isFinisher && !m_hasAnimatorMove)
			MoveToProgress(progress);

		if (m_turnOffNavMeshTime != null && Time.time > m_turnOffNavMeshTime.Value)
		{
			m_turnOffNavMeshTime = null;
			if (m_navMeshAgent != null)
				m_navMeshAgent.enabled = false;
		}

		if (m_turnOffRenderersTime != null && Time.time > m_turnOffRenderersTime.Value)
		{
			m_turnOffRenderersTime = null;

			GatherRendererMaterials();
			// Stops every coroutine on this component, including a pending ragdoll switch or a
			// PuppetMaster blend, before the fade starts.
			StopAllCoroutines();
			StartCoroutine(DitherOutMaterials());
		}

		return true;
	}

	private void MoveToProgress(float a_progress)
	{
		// For example, a push of 1.5 at linear progress 0.5 gives 0.75; with 0.6 already applied,
		// this frame moves 0.15.
		float distance = Mathf.Clamp01(m_translationCurve.Evaluate(a_progress)) * m_pushDistance;
		float deltaMove = distance - m_lastDistance;

		if (deltaMove != 0.0f)
		{
			Vector3 pos = m_moveDirection * deltaMove;

			// Agent.Move keeps the actor on the navmesh; once the agent is off, the transform
			// moves directly.
			if (m_navMeshAgent.isActiveAndEnabled)
				m_navMeshAgent.Move(pos);
			else
				ActorTransform.position += pos;
		}

		m_lastDistance = distance;
	}

	private IEnumerator DitherOutMaterials()
	{
		// The keyword is enabled, then _FadeoutStrength ramps from 0 to 1 over one second. Finally
		// the renderers are disabled and the PuppetMaster is turned off.
		for (int i = 0; i < m_hiddenMaterials.Count; i++)
			m_hiddenMaterials[i].EnableKeyword("FADEOUT_ON");

		float startTime = Time.time;
		float duration = 1.0f;

		float percent = 0.0f;

		while (percent < 1.0f)
		{
			yield return null;
			percent = Mathf.Clamp01((Time.time - startTime) / duration);

			for (int i = 0; i < m_hiddenMaterials.Count; i++)
				m_hiddenMaterials[i].SetFloat("_FadeoutStrength", percent);
		}

		for (int i = 0; i < m_hiddenRenderers.Count; i++)
			m_hiddenRenderers[i].enabled = false;

		if (m_puppetMaster != null)
			m_puppetMaster.mode = PuppetMaster.Mode.Disabled;
	}

	private void GatherRendererMaterials()
	{
		m_hiddenRenderers.Clear();
		// Only active renderers under the controller are gathered. Renderer.materials gives
		// per-renderer instances, so the fade touches only this actor.
		m_hiddenRenderers.AddRange(m_controller.GetComponentsInChildren<MeshRenderer>(false));
		m_hiddenRenderers.AddRange(m_controller.GetComponentsInChildren<SkinnedMeshRenderer>(false));

		m_hiddenMaterials.Clear();
		for (int i = 0; i < m_hiddenRenderers.Count; i++)
			m_hiddenMaterials.AddRange(m_hiddenRenderers[i].materials);
	}

	private void ShowHiddenRenderers()
	{
		// The fade is stopped first so that it cannot disable the renderers again after they are
		// shown.
		StopAllCoroutines();

		for (int i = 0; i < m_hiddenRenderers.Count; i++)
			m_hiddenRenderers[i].enabled = true;

		for (int i = 0; i < m_hiddenMaterials.Count; i++)
			m_hiddenMaterials[i].DisableKeyword("FADEOUT_ON");

		m_hiddenRenderers.Clear();
		m_hiddenMaterials.Clear();
	}

	public override void Complete()
	{
		// Reverses Begin's visual and navigation changes; the animator callbacks are unsubscribed
		// only when AnimateDeath holds.
		ShowAttachments();
		ShowHiddenRenderers();
		m_controller.SetIndicatorsVisible(true);
		m_ragdollLinksDropped = false;

		if (m_navMeshAgent != null)
			m_navMeshAgent.enabled = true;

		if (m_controller != null && m_controller.AnimateDeath)
		{
			AnimatorProxy animatorProxy = m_controller.Animator;
			if (animatorProxy != null && animatorProxy.Animator != null)
			{
				AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
				if (animatorMove != null)
					animatorMove.OnMove -= OnDeltaMove;
			}

			if (animatorProxy != null && !string.IsNullOrEmpty(m_animation))
			{
				AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
				animatorEvents.OnAnimationEvent -= OnAnimationEvent;

				animatorProxy.ResetTrigger(m_animation);
			}
		}

		Destroyable.OnActorResurrect();

		// CancelInvoke clears any Invoke calls still pending on this component before
		// base.Complete runs.
		CancelInvoke();
		base.Complete();
	}

	public void Reanimate()
	{
		ShowHiddenRenderers();

		m_controller.EffectSet.Trigger("reanimate_start", m_controller.Model);

		if (Voice.Instance != null)
			Voice.Instance.PostTrigger(Voice.Trigger.ActorReanimate);

		if (m_ragdoll != null)
		{
			// With a Ragdoll, reanimation finishes later, when the Ragdoll calls OnReanimated; the
			// other path finishes immediately.
			m_ragdoll.ReanimateFromRagdoll(OnReanimated);

			TriggerRagdollReanimateStartEffects();
		}
		else
		{
			if (m_puppetMaster != null)
				m_puppetMaster.mode = PuppetMaster.Mode.Disabled;

			Animator animator = m_controller.Model.AnimatorProxy.Animator;
			if (animator != null)
				animator.enabled = true;

			// Each link is told to complete its reanimation before OnReanimated runs.
			RagdollLink[] links = m_controller.Model.GetComponentsInChildren<RagdollLink>();
			foreach (var link in links)
				link.CompleteReanimate();

			OnReanimated();
		}

		if (m_modelTint != null)
			m_modelTint.Tint(false);
	}

	/// <summary>
	/// Manual sequence: BeginManualReanimate, then ProcessManualReanimate with progress, then
	/// either Complete or Cancel. All of them need a Ragdoll.
	/// </summary>
	public void BeginManualReanimate()
	{
		m_controller.EffectSet.Trigger("reanimate_start", m_controller.Model);

		m_ragdoll.BeginReanimate();

		TriggerRagdollReanimateStartEffects();

		if (m_modelTint != null)
			m_modelTint.Tint(false);
	}

	public void ProcessManualReanimate(float a_progress)
	{
		m_ragdoll.ProcessReanimate(a_progress);
	}

	public void CompleteManualReanimate()
	{
		m_ragdoll.CompleteReanimate();

		// Runs before OnReanimated, which sets full health and calls Complete.
		Destroyable.ManualReanimate();

		OnReanimated();
	}

	public void CancelManualReanimate()
	{
		m_ragdoll.CancelReanimate();

		// Cancel restores the death tint that BeginManualReanimate removed.
		if (m_modelTint != null)
			m_modelTint.Tint(true);
	}

	private void TriggerRagdollReanimateStartEffects()
	{
		// Trigger ragdoll body effect group start events so we can start playing hit particle effects
		foreach (RagdollBody ragdollBody in m_ragdoll.RagdollBodies)
		{
			// Each labelled body triggers an effect named "reanimate_" + label + "_start" on its
			// own model.
			if (!string.IsNullOrEmpty(ragdollBody.EffectLabel))
				m_controller.EffectSet.Trigger("reanimate_" + ragdollBody.EffectLabel + "_start", ragdollBody.Model);
		}
	}

	private void OnReanimated()
	{
		m_controller.EffectSet.Trigger("reanimate_stop", m_controller.Model);

		// Health is reset to full before Complete resurrects the Destroyable.
		Destroyable.HealthRatio = 1.0f;

		Complete();
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from other animator states are ignored, so only the death clip drives these
		// steps.
		if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
			return;

		switch (a_animationEvent.stringParameter)
		{
			case "die":
				OnDie();
				break;

			case "ragdoll":
				OnRagdoll(a_animationEvent.floatParameter, a_animationEvent.intParameter);
				break;
			
			case "hiderender_character_rim":
				OnHideRenderGroup("character_rim");
				break;
		}
	}

	private void OnHideRenderGroup(string a_multiAttachNode)
	{
		// Hiding a group also disables the agent at once and cancels its pending timer.
		if (m_navMeshAgent != null)
		{
			m_turnOffNavMeshTime = null;
			m_navMeshAgent.enabled = false;
		}

		var renderers = Controller.Model.FindRendererGroupRenderers(a_multiAttachNode);
		for (int i = 0; i < renderers.Count; i++)
			renderers[i].gameObject.SetActive(false);
	}

	private void OnDie()
	{
		if (m_dieEffectFired)
			return;

		m_dieEffectFired = true;

		Controller controller = Controller;
		controller.EffectSet.Trigger("die", controller.Model);
	}

	private void OnRagdoll(float a_ragdollBlendDuration, int a_ragdollDelayRandom)
	{
		if (m_ragdollCoroutine != null)
			StopCoroutine(m_ragdollCoroutine);

		// The event's int is a random delay in frames, clamped to 0..100.
		m_ragdollCoroutine = StartCoroutine(DoRagdoll(a_ragdollBlendDuration, Mathf.Clamp(a_ragdollDelayRandom, 0, 100)));
	}

	private IEnumerator DoRagdoll(float a_ragdollBlendDuration, int a_ragdollDelayRandom)
	{
		OnDie();

		// The delay is counted at 30 frames per second; for example, a roll of 45 waits 1.5
		// seconds.
		float randomFrameDelay = Random.Range(0.0f, a_ragdollDelayRandom);
		float continueTime = Time.time + (randomFrameDelay / 30.0f);

		// Actual delay using random frame rates
		while (Time.time < continueTime)
			yield return null;

		if (m_ragdoll != null)
			m_ragdoll.SwitchToRagdoll(Targetable.AimTransform.position, Vector3.forward * m_animationRagdollImpulseStrength, true);

		if (m_puppetMaster != null)
			StartCoroutine(SwitchToPuppetMaster(m_puppetMaster, a_ragdollBlendDuration));

		if (m_navMeshAgent != null)
		{
			m_turnOffNavMeshTime = null;
			m_navMeshAgent.enabled = false;
		}

		m_ragdollCoroutine = null;
	}

	private IEnumerator SwitchToPuppetMaster(PuppetMaster a_puppetMaster, float a_ragdollBlendDuration, bool a_applyImpulse = false, Vector3 a_position = new Vector3(), Vector3 a_impulse = new Vector3())
	{
		// The PuppetMaster is activated one frame before the links drop and the impulse is
		// applied.
		a_puppetMaster.UpdateHierarchies();
		a_puppetMaster.mode = PuppetMaster.Mode.Active;
		for (int i = 0; i < a_puppetMaster.muscles.Length; i++)
		{
			var muscle = a_puppetMaster.muscles[i];
			muscle.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		}

		yield return null;

		OnDropRagdollLinks();

		if(a_applyImpulse)
		{
			// The whole impulse goes onto the first muscle only.
			var rb = a_puppetMaster.muscles[0].rigidbody;
			rb.AddForce(a_impulse, ForceMode.Impulse);
		}

		// Blend towards ragdolled clothes (and hair)
		float time = Time.time;
		// Pin weight goes from 1 to 0 over the blend, and muscle weight from 1 down to 0.01. For
		// example, halfway through gives 0.5 and 0.505. With a blend of 0 the loop is skipped.
		while (Time.time - time < a_ragdollBlendDuration)
		{
			float weight = 1.0f - (Time.time - time) / a_ragdollBlendDuration;

			a_puppetMaster.pinWeight = weight;
			a_puppetMaster.muscleWeight = Mathf.Lerp(0.01f, 1.0f, weight);

			yield return null;
		}

		a_puppetMaster.muscleWeight = 0.01f;
		a_puppetMaster.pinWeight = 0.0f;

		// The animator is disabled only after the blend has finished.
		var animator = m_controller.Model.AnimatorProxy.Animator;
		if (animator != null)
			animator.enabled = false;
	}

	private void OnDropRagdollLinks()
	{
		// Switches unmapped hair and cloth links to local simulation, relative to the PuppetMaster
		// transform.
		if (m_ragdollLinksDropped)
			return;
		m_ragdollLinksDropped = true;

		if (m_puppetMaster != null)
		{
			// Turn off parts (hair and clothes) that are not mapped to the PuppetMasters's master/slave
			// hierarchy by switching it to do simple local simulation instead
			RagdollLink[] links = m_controller.Model.GetComponentsInChildren<RagdollLink>();
			foreach (var link in links)
				link.SwitchToRagdoll(m_puppetMaster.transform);
		}
	}

	private void ApplyDeathImpulse(PuppetMaster a_puppetMaster, Vector3 a_position, Vector3 a_impulse, bool a_impulseAway)
	{
		Vector3 pos = a_position;

		var muscles = a_puppetMaster.muscles;

		// Away mode aims every muscle's share outward from the muscles' centroid. Otherwise each
		// muscle gets an equal share along the impulse, applied at its bounds point nearest the
		// hit position.
		if (a_impulseAway)
		{
			pos = Vector3.zero;
			for (int i = 0; i < muscles.Length; i++)
				pos += muscles[i].transform.position;

			pos /= muscles.Length;
		}

		// Each muscle gets an equal fraction; for example, 10 muscles each take 1/10 of the
		// impulse.
		float f = 1.0f / muscles.Length;

		for (int i = 0; i < muscles.Length; i++)
		{
			Rigidbody r = muscles[i].rigidbody;
			Vector3 p = r.ClosestPointOnBounds(pos);

			Vector3 imp = a_impulse * f;

			if (a_impulseAway) imp = (r.transform.position - pos).normalized * imp.magnitude;

			r.AddForceAtPosition(imp, p, ForceMode.Impulse);
		}
	}

	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Moves the actor itself, or only the animator's transform so that the model drifts away
		// from the actor root.
		if (m_applyDeltaMoveToActor)
		{
			if (m_navMeshAgent != null && m_navMeshAgent.enabled)
				m_navMeshAgent.Move(a_deltaPosition);
			else
				ActorTransform.position += a_deltaPosition;
		}
		else
			m_controller.Model.Animator.transform.position += a_deltaPosition;
	}

	/// <summary>
	/// Snaps the side angle to 0 (front) or 180 (back). A front hit marked Left or Right becomes
	/// -90 or 90 and turns m_moveDirection 20 degrees toward that side.
	/// </summary>
	private float ClampAngleToFacing(float a_angle, HitDirection a_hitDirection, Vector3 a_direction)
	{
		if (m_facing == ActionHit.Facing.Ignore)
			return a_angle;

		Quaternion actorRot = ActorTransform.rotation;
		Quaternion frontRot = Quaternion.LookRotation(-a_direction);
		Quaternion backRot = Quaternion.LookRotation(a_direction);
		switch (m_facing)
		{
			case ActionHit.Facing.Front:
				a_angle = 0.0f;
				break;

			case ActionHit.Facing.Back:
				a_angle = 180.0f;
				break;

			case ActionHit.Facing.FrontOrBack:
				// Uses the actor's rotation before Begin turns it, which is the same test Begin
				// uses to pick frontRot or backRot.
				float frontAngle = Mathf.Abs(Quaternion.Angle(actorRot, frontRot));
				float backAngle = Mathf.Abs(Quaternion.Angle(actorRot, backRot));
				a_angle = frontAngle > backAngle ? 180.0f : 0.0f;
				break;
		}

		if (a_angle == 0.0f)
		{
			switch (a_hitDirection)
			{
				case HitDirection.Left:
					a_angle = -90.0f;
					m_moveDirection = Quaternion.AngleAxis(-20.0f, Vector3.up) * m_moveDirection;
					m_moveDirection.Normalize();
					break;

				case HitDirection.Right:
					a_angle = 90.0f;
					m_moveDirection = Quaternion.AngleAxis(20.0f, Vector3.up) * m_moveDirection;
					m_moveDirection.Normalize();
					break;
			}
		}

		return a_angle;
	}

	private void HideAttachments()
	{
		Model model = Controller.Model;

		// Every name must resolve to an attach node, because the result is used without a check.
		foreach (var attachmentName in m_attachmentsToHide)
		{
			Transform trans = model.FindAttachNode(attachmentName);
			trans.gameObject.SetActive(false);
		}
	}

	private void ShowAttachments()
	{
		Model model = Controller.Model;

		foreach (var attachmentName in m_attachmentsToHide)
		{
			Transform trans = model.FindAttachNode(attachmentName);
			trans.gameObject.SetActive(true);
		}
	}
}
