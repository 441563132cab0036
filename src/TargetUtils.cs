/*
 * Picks targets for melee and facing. FindTarget, FindProneTarget and FindTargetToFace scan the
 * enemies of a Targetable and keep the lowest score or distance. GetClosestAliveTarget scans
 * CombatManager's list by team mask, and GetTargetable maps a collider to its Targetable. Scores
 * add normalised angle (weight 1.5) to normalised planar squared distance (weight 1.0), plus
 * offsets from running actions, armour or stun, and prone state. Lower scores win. Prone state
 * comes from IsTargetProne, which reads the actor's running actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TargetUtils
{
	public delegate bool CheckTargetDelegate(Targetable a_target);

	/// <summary>
	/// Adding this negative value favours the target, because the lowest score wins.
	/// </summary>
	private const float StunnedTargetScore = -2.0f;
	
	//------------------------------------------------------------------------
	public static Targetable FindTarget(Targetable a_targetable, Vector3 a_direction, float a_range, float a_angle, bool a_prone, CheckTargetDelegate a_checkTarget = null, ActionMelee.Mode a_attackMode = ActionMelee.Mode.Attack)
	{
		Targetable targetClosest = null;
		float targetScoreMin = float.MaxValue;
		bool isStunAttack = a_attackMode == ActionMelee.Mode.Stun;
		bool isNormalAttack = a_attackMode == ActionMelee.Mode.Attack;

		Vector3 position = a_targetable.AimTransform.position;

		BetterList<Targetable> enemies = a_targetable.EnumerateWithinRadiusLOS(a_range, a_targetable.GetEnemyTeams());
		for (int i = enemies.size, c = 0; c < i; c++)
		{
			Targetable other = enemies[c];
			if (!a_targetable.CanAttack(other) || other.IgnoreTargeting)
				continue;

			if (a_checkTarget != null && !a_checkTarget(other))
				continue;

			float targetScoreOffset = 0.0f;

			bool isStunned = false;
			Controller otherController = other.Controller;
			// Only a controller with a Prone value can be prone. a_prone chooses between prone and
			// standing targets, and a target in the other state is skipped.
			if (otherController != null && otherController.Prone.HasValue)
			{
				bool isProne = false;

				Actor otherActor = other.GetComponent<Actor>();
				if (otherActor != null)
				{
					isProne = IsTargetProne(otherActor);

					IActionTargetScore actionTargetScore = otherActor.GetRunningAction<IActionTargetScore>();
					if (actionTargetScore != null)
						targetScoreOffset += actionTargetScore.GetTargetScoreOffset(a_attackMode);
				}

				if (a_prone != isProne)
					continue;

				// A locked prone target is skipped unless the Kallas fight counter is non-zero and
				// the target has a Kallas component.
				if (a_prone && otherController.Prone.Value.Locked)
					if (CombatEffectKallasFight.KallasFight == 0 || otherController.GetComponent<Kallas>() == null)
						continue;
			}
			else
			{
				// Without a Prone value a target is never prone, so a prone search skips it.
				if (a_prone)
					continue;

				if (otherController != null && otherController.IsStunned(0.0f))
					isStunned = true;
			}

			float angle = Targetable.Angle(other, position, a_direction);
			if (angle > a_angle)
				continue;

			float distanceSq = Targetable.DistanceSq(other, position);

			// Example: angle 15 of an allowed 30, with distanceSq 4 and range 4, scores 0.5*1.5 +
			// 4/16 = 1.0 before offsets.
			float score = angle / a_angle * 1.5f + distanceSq / (a_range * a_range) * 1.0f + targetScoreOffset;

			bool hasArmour = otherController != null && (otherController.Armor.Count > 0 || otherController.Blocking);
			
			// Stun attacks favour armoured or blocking targets, and normal attacks favour stunned
			// ones, each by -2.
			if (hasArmour && isStunAttack)
				score += StunnedTargetScore;
			else if (isStunned && isNormalAttack)
				score += StunnedTargetScore;

			// otherController is non-null here, because a prone match needs its Prone value.
			if (a_prone)
				score += otherController.ProneTargetScoreOffset;

			// The null check lets the first candidate win even if its score is not below
			// float.MaxValue.
			if (targetClosest == null || score < targetScoreMin)
			{
				targetClosest = other;
				targetScoreMin = score;
			}
		}

		return targetClosest;
	}
	
	//------------------------------------------------------------------------
	public static Targetable FindProneTarget(Targetable a_targetable, Vector3 a_direction, float a_meleeRange, float a_meleeAngle, CheckTargetDelegate a_checkTarget = null)
	{
		Targetable targetClosest = null;
		float targetScoreMin = float.MaxValue;

		float meleeRangeSq = a_meleeRange * a_meleeRange;

		Vector3 position = a_targetable.AimTransform.position;

		// Unlike FindTarget, it takes every enemy and checks range itself. The attack, targeting,
		// LOS and delegate checks run only for a candidate that would beat the best score.
		BetterList<Targetable> enemies = a_targetable.EnumerateAll(a_targetable.GetEnemyTeams());
		for (int i = enemies.size, c = 0; c < i; c++)
		{
			Targetable other = enemies[c];
			float distanceSq = Targetable.DistanceSq(other, position);
			if (distanceSq > meleeRangeSq)
				continue;

			float angle = Targetable.Angle(other, position, a_direction);
			if (angle > a_meleeAngle)
				continue;

			float score = angle / a_meleeAngle * 1.5f + distanceSq / meleeRangeSq * 1.0f;

			bool isProne = false;
			Controller otherController = other.Controller;
			if (otherController != null)
			{
				if (otherController.Prone.HasValue)
				{
					// A locked prone state counts only during the Kallas fight for a Kallas
					// target; otherwise isProne stays false and the target is skipped.
					if (!otherController.Prone.Value.Locked || (CombatEffectKallasFight.KallasFight > 0 && otherController.GetComponent<Kallas>() != null))
						isProne = IsTargetProne(other);
				}
			}

			if (!isProne)
				continue;

			// Reached only when isProne is true, which needs a non-null otherController.
			score += otherController.ProneTargetScoreOffset;
			if (targetClosest == null || score < targetScoreMin)
			{
				if (!a_targetable.CanAttack(other) || other.IgnoreTargeting || !a_targetable.LOS(other))
					continue;

				if (a_checkTarget != null && !a_checkTarget(other))
					continue;

				targetClosest = other;
				targetScoreMin = score;
			}
		}

		return targetClosest;
	}

	//------------------------------------------------------------------------
	public static Targetable FindTargetToFace(Targetable a_targetable, ref float a_distanceSq)
	{
		Targetable targetClosest = null;
		float distanceMin = float.MaxValue;

		Vector3 position = a_targetable.AimTransform.position;

		BetterList<Targetable> enemies = a_targetable.EnumerateAll(a_targetable.GetEnemyTeams());
		for (int i = enemies.size, c = 0; c < i; c++)
		{
			Targetable other = enemies[c];
			float distanceSq = Targetable.DistanceSq(other, position);
			// The comparison uses squared distance, so no square root is taken.
			float distance = distanceSq;

			if (targetClosest == null || distance < distanceMin)
			{
				if (!a_targetable.CanAttack(other) || other.IgnoreTargeting || !a_targetable.LOS(other))
					continue;

				targetClosest = other;
				distanceMin = distance;
				// a_distanceSq is written only when a target is chosen, so the caller's value is
				// unchanged when none qualifies.
				a_distanceSq = distanceSq;
			}
		}

		return targetClosest;
	}
	
	//------------------------------------------------------------------------
	public static Targetable GetTargetable(this Collider a_collider)
	{
		Targetable targetable = null;

		targetable = a_collider.GetComponent<Targetable>();
		if (targetable != null)
			return targetable;

		// Falls back to a TargetableShape on the collider, which references its owning Targetable;
		// returns null if neither is found.
		TargetableShape targetableShape = a_collider.GetComponent<TargetableShape>();
		if (targetableShape != null)
		{
			targetable = targetableShape.targetable;
			if (targetable != null)
				return targetable;
		}

		return null;
	}

	//------------------------------------------------------------------------
	public static Targetable GetClosestAliveTarget(Vector3 a_position, float a_radius, TeamType a_teamMask, bool a_ignoreProne)
	{
		Targetable targetClosest = null;
		float radiusSq = a_radius * a_radius;

		List<Targetable> targets = CombatManager.Instance.Targets;
		for (int i = targets.Count, c = 0; c < i; c++)
		{
			Targetable target = targets[c];
			// Team is a bit mask, and a target matches when it shares any bit with a_teamMask.
			if ((target.Team & a_teamMask) == 0 || target.Destroyable.IsDead)
				continue;

			float distanceSq = DistanceSq(target, a_position);
			if (distanceSq <= radiusSq)
			{
				if (a_ignoreProne)
				{
					Controller controller = target.Controller;
					if (controller != null)
					{
						if (controller.Prone.HasValue && IsTargetProne(target))
							continue;
					}
				}

				// Shrinking radiusSq to each accepted distance means later targets must be closer,
				// so the result is the nearest within a_radius.
				radiusSq = distanceSq;
				targetClosest = target;
			}
		}

		return targetClosest;
	}

	//------------------------------------------------------------------------
	public static bool IsTargetProne(Targetable a_target)
	{
		Actor actor = a_target.GetComponent<Actor>();
		return (actor != null && IsTargetProne(actor));
	}

	//------------------------------------------------------------------------
	public static bool IsTargetProne(Actor a_targetActor)
	{
		ActionHit hit = a_targetActor.GetRunningAction<ActionHit>();
		IActionProne prone = a_targetActor.GetRunningAction<IActionProne>();
		// Prone means a running ActionHit that is a knockdown, or a running IActionProne whose
		// IsProne is false.
		return (hit != null && hit.IsKnockdown) || (prone != null && !prone.IsProne);
	}

	//------------------------------------------------------------------------
	public static float DistanceSq(Targetable a_other, Vector3 a_position)
	{
		Vector3 aPoint = a_position;
		Vector3 bPoint = a_other.AimTransform.position;

		float dx = aPoint.x - bPoint.x;
		float dz = aPoint.z - bPoint.z;
		// Only x and z count, so height is ignored. Subtracting the squared radius brings large
		// targets closer and can go negative: dx 3, dz 4, radius 2 gives 25 - 4 = 21.
		float radius = (!a_other.UseRadiusInCombat) ? 0.0f : a_other.Radius;
		return dx * dx + dz * dz - radius * radius;
	}
}
