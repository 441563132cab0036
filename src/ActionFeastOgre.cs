/*
 * An ogre self-heal ability, usable only while health is below a ratio and the cooldown has
 * passed. Begin records the controller's target, starts the cooldown, triggers the ability
 * animation and tints the model cyan. When the ability state exits, a timer waits
 * m_animationLoopDuration seconds, then applies the child combat effects to the ogre itself and
 * triggers the end animation. The end animation's exit completes the action. "hit" events from the
 * loop state play a hit effect on the recorded target. Complete clears the callbacks, cancels a
 * pending timer and tints the model blue.
 */
using System.Linq;
using UnityEngine;
using Fentera;

public class ActionFeastOgre : Action, IActionCondition, IActionTarget, ICombatEffectContainer
{
	[SerializeField]
	private float 				m_healthRatio			= 0.6f;
	[SerializeField]
	private float 				m_cooldown				= 20f;
	[SerializeField]
	private Transform			m_effects;	
			
	[SerializeField]
	private string 				m_animation				= "Ability";
	[SerializeField]
	private string				m_animationLoop			= "Ability_Loop";
	[SerializeField]
	private string				m_animationLoopEnd		= "Ability_End";
	
	[SerializeField]
	private float				m_animationLoopDuration	= 2f;
	
	[SerializeField]
	private string				m_hitEffect				= "hit";
	
	private		Targetable			m_target;
	private		float				m_nextAvailableTime;

	private		AIController		Controller				{ get { return Actor.GetComponent<AIController>(); } }
	private 	Targetable			Targetable				{ get { return Actor.GetComponent<Targetable>(); } }
	private		Destroyable			Destroyable				{ get { return Actor.GetComponent<Destroyable>(); } }
	private 	AnimatorProxy		Animator				{ get { return Controller.Animator; } }
	private		bool				IsCoolingDown			{ get { return m_nextAvailableTime > Time.time; } }
	/// <summary>
	/// Scaled by the controller, e.g. 20 s × 0.5 = 10 s.
	/// </summary>
	private 	float				Cooldown				{ get { return m_cooldown * Controller.CooldownMultiplier; } }

	public override bool Begin() 
	{
		if(!base.Begin())
		{
			return false;
		}
		
		m_target = Controller.Target;
		// The cooldown starts when the ability begins, so an interrupted feast still has to wait
		// it out.
		m_nextAvailableTime = Time.time + Cooldown;
		
		AnimatorProxy animator = Animator;
		animator.Trigger(m_animation);
		animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
		animator.SetStateExitedDelegate(m_animationLoopEnd, OnAnimationLoopEndExit);
		
        AnimatorEvents events = AnimatorEvents.Get(animator);
        events.OnAnimationEvent += OnAnimationEvent;
		
		Controller.Model.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.cyan;
		
		return true;
	}
	
	public override void Complete() 
	{
		AnimatorProxy animator = Animator;
		animator.SetStateExitedDelegate(m_animation, null);
		animator.SetStateExitedDelegate(m_animationLoopEnd, null);
		animator.ResetTrigger(m_animation);
		animator.ResetTrigger(m_animationLoopEnd);
		
		AnimatorEvents events = AnimatorEvents.Get(animator);
		events.OnAnimationEvent -= OnAnimationEvent;
		
		// Cancels a pending AnimationLoopEnd if the action ends before the loop timer fires.
		CancelInvoke();
		
		Controller.Model.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.blue;

		base.Complete();
	}
	
	private	void AnimationLoopEnd()
	{
			// Effects target the ogre's own Targetable, not the recorded target.
			CombatEffect.Apply(this, new CombatTarget(Targetable), Actor.transform);
			
			AnimatorProxy animator = Animator;
			animator.Trigger(m_animationLoopEnd);	
	}

	private	void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		// Invoke calls by method name, so the string must match AnimationLoopEnd exactly.
		Invoke("AnimationLoopEnd", m_animationLoopDuration);
	}

	private	void OnAnimationLoopEndExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}
	
	private	void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Only events from the loop state are handled.
		if(!a_animatorEvents.IsEventFromState(m_animationLoop, a_animationEvent))
		{
			return;
		}
		
		switch(a_animationEvent.stringParameter)
		{
		case "hit":
			OnHit();
			break;
		}		
	}
	
	private void OnHit()
	{
		Model model = ModelUtils.GetModel(m_target);
		EffectSet effectSet = EffectUtils.GetEffectSet(m_target);
		
		// The hit effect plays only when the target resolves to both a model and an effect set.
		if(model != null && effectSet != null)
		{
			effectSet.Trigger(m_hitEffect, model);			
		}
	}
	
	public int CheckCost
	{
		get { return 2; }
	}
	
	public bool Check() 
	{
		if(IsCoolingDown) 
		{
			return false;
		}
		
		// Example with ratio 0.6: health 0.5 passes, while exactly 0.6 fails.
		if(Destroyable.HealthRatio >= m_healthRatio) 
		{
			return false;
		}
		
		return true;
	}
	
	public Targetable 			Target							{ get { return m_target; } }
	
	public 		Targetable			Source							{ get { return Targetable; } }
	public 		Model				Model							{ get { return Controller.Model; } }
	public 		EffectSet			EffectSet						{ get { return Controller.EffectSet; } }
	public		CombatSourceInfo	CombatSourceInfo 				{ get { return null; } }	
	CombatCategory ICombatEffectContainer.Category						{ get { return CombatCategory.Ability; } }
	CombatStage ICombatEffectContainer.Stage							{ get { return CombatStage.Start; } }
	
	public		bool				IsBlockable						{ get { return false; } }
	public 		bool 				IsInterceptable					{ get { return false; } }
	public		bool 				IgnoreBlock						{ get { return false; } }
	
	private		CombatEffect[]		m_cachedCombatEffects;	
	public 		CombatEffect[]		CombatEffects					{ get { return m_cachedCombatEffects = m_cachedCombatEffects ?? ObjectUtils.GetChildren<CombatEffect>(m_effects != null ? m_effects : transform).ToArray(); } }	
}
