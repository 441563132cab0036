/*
 * Plays spectator taunts. Start waits until a PlayerController exists, subscribes to its hits and
 * starts taunting at random intervals within m_tauntTime. React shortens the next taunt to a delay
 * within m_reactionTime. It runs when the player is hit by an AI-controlled source, or when a
 * Destroyable carrying an AIController is destroyed. Taunt always schedules the next regular wait,
 * so a reaction does not break the cycle.
 */
using System;
using System.Collections;
using UnityEngine;

public class Spectator : MonoBehaviour
{
	[SerializeField]
	private Animator m_animator;

	[SerializeField]
	private Vector2 m_tauntTime = new Vector2(6f, 10f);

	[SerializeField]
	private Vector2 m_reactionTime = new Vector2(0f, 0.5f);

	private float m_nextTauntTime;

	private static int m_tauntId = Animator.StringToHash("Taunt");

	private IEnumerator Start()
	{
		// Checks again each frame until the player exists.
		while (PlayerController.Instance == null)
		{
			yield return null;
		}
		PlayerController instance = PlayerController.Instance;
		instance.OnHitBy = (Controller.HitDelegate)Delegate.Combine(instance.OnHitBy, new Controller.HitDelegate(this.OnPlayerHitBy));
		this.WaitForNextTaunt();
		yield break;
	}

	private void OnEnable()
	{
		// Static event: subscribing in OnEnable and unsubscribing in OnDisable means disabled
		// spectators do not react.
		Destroyable.OnDestroyableDestroyed += this.OnDestroyableDestroyed;
	}

	private void OnDisable()
	{
		Destroyable.OnDestroyableDestroyed -= this.OnDestroyableDestroyed;
	}

	private void Taunt()
	{
		this.m_animator.SetTrigger(Spectator.m_tauntId);
		this.WaitForNextTaunt();
	}

	private void WaitForNextTaunt()
	{
		float delay = UnityEngine.Random.Range(this.m_tauntTime.x, this.m_tauntTime.y);
		// CancelInvoke with no arguments cancels every pending Invoke on this behaviour, so only
		// one taunt is ever scheduled.
		base.CancelInvoke();
		base.Invoke("Taunt", delay);
	}

	private void React()
	{
		float delay = UnityEngine.Random.Range(this.m_reactionTime.x, this.m_reactionTime.y);
		base.CancelInvoke();
		base.Invoke("Taunt", delay);
	}

	private void OnPlayerHitBy(Hit a_hit)
	{
		if (a_hit.Source != null && a_hit.Source.AIController != null)
		{
			this.React();
		}
	}

	private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
	{
		AIController component = a_destroyable.GetComponent<AIController>();
		if (component != null)
		{
			this.React();
		}
	}
}
