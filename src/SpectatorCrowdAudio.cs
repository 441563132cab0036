/*
 * Plays crowd reaction effects on each listed Model. Awake initializes the effect set before any
 * trigger, and Start waits for the player before subscribing to its hits. An AI-controlled source
 * hitting the player triggers the positive effect. A destroyed AI with a Targetable triggers the
 * negative effect when its team is not Player, and the positive effect when it is.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpectatorCrowdAudio : MonoBehaviour
{
	[SerializeField]
	private Model[] m_models;

	[SerializeField]
	private EffectSet m_effectSet;

	[SerializeField]
	private string m_positiveReactEffect = "positive_react";

	[SerializeField]
	private string m_negativeReactEffect = "negative_react";

	private void Awake()
	{
		this.m_effectSet.Init();
	}

	private IEnumerator Start()
	{
		while (PlayerController.Instance == null)
		{
			yield return null;
		}
		PlayerController instance = PlayerController.Instance;
		instance.OnHitBy = (Controller.HitDelegate)Delegate.Combine(instance.OnHitBy, new Controller.HitDelegate(this.OnPlayerHitBy));
		yield break;
	}

	private void OnEnable()
	{
		Destroyable.OnDestroyableDestroyed += this.OnDestroyableDestroyed;
	}

	private void OnDisable()
	{
		Destroyable.OnDestroyableDestroyed -= this.OnDestroyableDestroyed;
	}

	private void React(string a_reactEffect)
	{
		foreach (Model model in this.m_models)
		{
			// The same effect is triggered once per model.
			this.m_effectSet.Trigger(a_reactEffect, model, null, EffectController.EffectChannel.None);
		}
	}

	private void OnPlayerHitBy(Hit a_hit)
	{
		if (a_hit.Source != null && a_hit.Source.AIController != null)
		{
			this.React(this.m_positiveReactEffect);
		}
	}

	private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
	{
		AIController component = a_destroyable.GetComponent<AIController>();
		if (component != null)
		{
			// A destroyed object without an AIController or a Targetable causes no reaction.
			Targetable targetable = component.Targetable;
			if (targetable != null)
			{
				TeamType team = targetable.Team;
				if (team != TeamType.Player)
				{
					this.React(this.m_negativeReactEffect);
				}
				else
				{
					this.React(this.m_positiveReactEffect);
				}
			}
		}
	}
}
