/*
 * Hit data types and the effect that builds a Hit and sends it to the source controller, the
 * target controller and the target's Actor. The hit's direction comes from the source or from the
 * context origin. Its position comes from an attach node on the source's model, weapon or shield.
 * Blocked and block-breaker flags are derived from the context and ApplyWhenBlocked. GetHit builds
 * the same kind of Hit without dispatching it.
 */
using UnityEngine;
using System;

public enum HitDirection
{
	Forward,
	Backward,
	Left,
	Right,
}

/// <summary>
/// Upward and Downward are aliases that share the values of Up and Down.
/// </summary>
public enum HitDirectionVertical
{
	Normal,
	Up,
	Down,
	Gut,
	Upward = Up,
	Downward = Down,
}

[Serializable]
public class HitImpulse
{
	public float Pitch;
	public float Yaw;
	public float Roll;
	public float Strength;
	public float Push;
	public bool Override;
}

public class CombatEffectHit : CombatEffect
{
	[SerializeField]
	private string m_hitId;

	[SerializeField]
	private HitDirection m_direction;

	[SerializeField]
	private HitDirectionVertical m_directionVertical;

	[SerializeField]
	private HitImpulse m_impulse;

	[SerializeField]
	private string m_positionAttach;

	[SerializeField]
	private bool m_useSourceForDirection;

	[SerializeField]
	private bool m_useWeaponForPosition;

	[SerializeField]
	private bool m_useShieldForPosition;

	[SerializeField]
	private bool m_ignoreForComboCounter;

	[SerializeField]
	private bool m_ignoreForHitByCounter;

	[SerializeField]
	private bool m_useLastHitBy;

	[SerializeField]
	private int m_flurryDamageMultiplier = 1;

	[SerializeField]
	private bool m_ignoreFlurryModifierOuts;

	public string HitId
	{
		get
		{
			return m_hitId;
		}
	}
	
	public HitDirection Direction
	{
		get
		{
			return m_direction;
		}
	}
	
	public HitDirectionVertical VerticalDirection
	{
		get
		{
			return m_directionVertical;
		}
	}
	
	public HitImpulse Impulse
	{
		get
		{
			return m_impulse;
		}
	}
	
	public bool IgnoreForComboCounter
	{
		get
		{
			return m_ignoreForComboCounter;
		}
	}
	
	public bool IgnoreForHitByCounter
	{
		get
		{
			return m_ignoreForHitByCounter;
		}
	}
	
	public int FlurryDamageMultiplier
	{
		get
		{
			return m_flurryDamageMultiplier;
		}
	}
	
	public bool IgnoreFlurryModifierOuts
	{
		get
		{
			return m_ignoreFlurryModifierOuts;
		}
	}
	
	/// <summary>
	/// Always true for hits; the blocked flags in Apply and GetHit are derived from
	/// ApplyWhenBlocked.
	/// </summary>
	protected override bool ForceApplyWhenBlocked
	{
		get
		{
			return true;
		}
	}

	protected override void Apply(ApplyContext a_context)
	{
		// A missing id is only logged; the hit still goes out with the empty or null id.
		if (string.IsNullOrEmpty(m_hitId))
		{
			Debug.LogWarning(name + " is trying to apply without a hit id!", this);
		}
		// Container.Source is read before the target check because the miss path also reports to
		// the source controller.
		var sourceController = Container.Source.GetComponent<Controller>();
		if (a_context.Target.Targetable != null)
		{
			var targetController = a_context.Target.Targetable.GetComponent<Controller>();
			
			Vector3 direction;
			if (m_useSourceForDirection)
			{
				var diff = a_context.Target.Targetable.transform.position - Container.Source.transform.position;
				// Normalizing a zero vector gives zero, so coincident positions fall back to a
				// fixed facing instead of an empty direction.
				direction = diff.normalized;
				if (direction.magnitude == 0)
				{
					direction = Container.Source.transform.forward;
				}
			}
			else
			{
				var diff = a_context.Target.Targetable.transform.position - a_context.Origin.position;
				direction = diff.normalized;
				if (direction.magnitude == 0)
				{
					// Without a usable offset from the origin, the hit is treated as coming from
					// in front of the target.
					direction = -a_context.Target.Targetable.transform.forward;
				}
			}
			
			Vector3 position = a_context.Origin.position;
			if (sourceController != null)
			{
				var model = sourceController.Model;
				// The weapon and shield options cast the source controller to PlayerController, so
				// they need a player source.
				if (m_useWeaponForPosition)
				{
					model = (sourceController as PlayerController).Inventory.Weapon.Model;
				}
				else if (m_useShieldForPosition)
				{
					var shield = (sourceController as PlayerController).Inventory.Shield;
					if (shield != null)
					{
						model = shield.Model;
					}
					else
					{
						// With no shield equipped, the error is logged and the source controller's
						// own model is kept for the attach lookup.
						Debug.LogError("m_useShieldForPosition is true and the player has no shield equipped! " + DebugUtils.GetGameObjectPathAndName(this.gameObject, this));
					}
				}
				position = model.FindAttachNode(m_positionAttach).position;
			}

			// Example: if the attack was blocked and ApplyWhenBlocked is true, the hit is not
			// marked blocked and counts as a block breaker; if ApplyWhenBlocked is false, the hit
			// is marked blocked and breaks the block only when the context says so.
			bool blockedWillBlockHit = a_context.Blocked && !ApplyWhenBlocked;
			bool blockBreaker = a_context.BlockBreaker || (a_context.Blocked && !blockedWillBlockHit);
			Hit hit;
			if (m_useLastHitBy && targetController != null)
			{
				// Reuses the target's last hit and replaces only its id, so position, direction
				// and flags come from that earlier hit.
				hit = targetController.LastHitBy;
				hit.Id = m_hitId;
			}
			else
			{
				hit = new Hit()
				{
					Id = m_hitId,
					Effect = this,
					Target = a_context.Target.Targetable,
					Source = Container.Source,
					Position = position,
					Direction = direction,
					Blocked = blockedWillBlockHit,
					BlockBreaker = blockBreaker,
					HitWasBlockBreaker = a_context.HitWasBlockBreaker,
				};
			}
			// Dispatch order: the source is told first, then the target controller with the
			// computed direction, then the target's Actor receives a stimulus.
			if (sourceController != null)
			{
				sourceController.Hit(hit);
			}
			if (targetController != null)
			{
				targetController.HitBy(hit, direction);
			}
			var actor = a_context.Target.Targetable.GetComponent<Actor>();
			if (actor != null)
			{
				actor.PostStimulus(new StimulusHit(hit.Id, hit.Effect, direction, blockedWillBlockHit, blockBreaker));
			}
		}
		else
		{
			// With no targetable, only the source is told, through a Miss that names this effect.
			var miss = new Miss()
			{
				Effect = this,
			};
			if (sourceController != null)
			{
				sourceController.Miss(miss);
			}
		}
	}

	/// <summary>
	/// Builds the same Hit as Apply without dispatching it. It always takes the direction from the
	/// context origin and never reuses LastHitBy. Unlike Apply, it dereferences the target's
	/// Targetable without a null check, so a targetable is required.
	/// </summary>
	public Hit GetHit(ApplyContext a_context)
	{
		var sourceController = Container.Source.GetComponent<Controller>();
		Vector3 direction;
		
		var diff = a_context.Target.Targetable.transform.position - a_context.Origin.position;
		direction = diff.normalized;
		if (direction.magnitude == 0)
		{
			direction = -a_context.Target.Targetable.transform.forward;
		}
		
		Vector3 position = a_context.Origin.position;
		if (sourceController != null)
		{
			var model = sourceController.Model;
			if (m_useWeaponForPosition)
			{
				model = (sourceController as PlayerController).Inventory.Weapon.Model;
			}
			else if (m_useShieldForPosition)
			{
				var shield = (sourceController as PlayerController).Inventory.Shield;
				if (shield != null)
				{
					model = shield.Model;
				}
				else
				{
					Debug.LogError("m_useShieldForPosition is true and the player has no shield equipped! " + DebugUtils.GetGameObjectPathAndName(this.gameObject, this));
				}
			}
			position = model.FindAttachNode(m_positionAttach).position;
		}

		bool blockedWillBlockHit = a_context.Blocked && !ApplyWhenBlocked;
		bool blockBreaker = a_context.BlockBreaker || (a_context.Blocked && !blockedWillBlockHit);
		
		return new Hit()
		{
			Id = m_hitId,
			Effect = this,
			Target = a_context.Target.Targetable,
			Source = Container.Source,
			Position = position,
			Direction = direction,
			Blocked = blockedWillBlockHit,
			BlockBreaker = blockBreaker,
			HitWasBlockBreaker = a_context.HitWasBlockBreaker,
		};
	}

	public override string ToString()
	{
		return "Applies a hit to the target";
	}
}
