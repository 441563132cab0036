/*
 * Drives one proxy spawned by ActionDashRatmanKing, which calls it each frame. During the wait it
 * sets its model's scrub parameter to the progress and keeps facing the target. SetDash fixes the
 * start and end points, and ProcessDash moves along that line, casting over the distance covered
 * since the last frame. Each valid target is reported to the owner's OnHit once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionDashRatmanKingProxy : MonoBehaviour
{
	private ActionDashRatmanKing m_owner;
	private Vector3 m_from;
	private Vector3 m_to;

	/// <summary>
	/// Targets already reported this dash, so each is hit once.
	/// </summary>
	private List<Targetable> m_hitTargets = new List<Targetable>();

	public ActionDashRatmanKing Owner
	{
		get
		{
			return m_owner;
		}
		set
		{
			m_owner = value;
		}
	}

	public void SetWait()
	{
		Model model = ModelUtils.GetModel(this);
		model.AnimatorProxy.Trigger(m_owner.AnimationScrub);
	}

	public void SetDash()
	{
		m_from = this.transform.position;
		// The end point is the target's position at dash start; later target movement does not
		// change the path.
		m_to = m_owner.Target.transform.position;
	}

	public void ProcessWait(float a_progress)
	{
		Model model = ModelUtils.GetModel(this);
		// The animator float is named after the scrub animation string and set to the wait
		// progress.
		model.AnimatorProxy.SetFloat(Animator.StringToHash(m_owner.AnimationScrub), a_progress);

		Vector3 direction = (m_owner.Target.transform.position - this.transform.position).normalized;
		if (direction.magnitude < 0.1f)
		{
			direction = this.transform.forward;
		}
		this.transform.rotation = Quaternion.LookRotation(direction);
	}

	public void ProcessDash(float a_progress)
	{
		Model model = ModelUtils.GetModel(this);
		model.AnimatorProxy.SetFloat(Animator.StringToHash(m_owner.AnimationDash), a_progress);

		Vector3 fromPosition = this.transform.position;
		Vector3 toPosition = Vector3.Lerp(m_from, m_to, a_progress);
		this.transform.position = toPosition;

		Vector3 dir = toPosition - fromPosition;
		float dist = dir.magnitude;
		dir.Normalize();

		Targetable targetable = this.GetComponent<Targetable>();
		// The cast covers only the segment moved since the last frame, so each stretch is swept
		// once.
		BetterList<Targetable> targets = targetable.EnumerateWithinCast(dir, dist, m_owner.DashProxyRadius, m_owner.DashProxyHeight, TeamType.All);

		for (int i = 0; i < targets.size; i++)
		{
			Targetable target = targets[i];
			if (this.IsTarget(target))
			{
				m_hitTargets.Add(target);
				m_owner.OnHit(target);
			}
		}
	}

	/// <summary>
	/// Rejects inactive, hidden, dead or already hit targets.
	/// </summary>
	private bool IsTarget(Targetable a_target)
	{
		if (a_target.gameObject.activeSelf == false)
		{
			return false;
		}

		if (a_target.Hidden)
		{
			return false;
		}

		if (a_target.Destroyable != null && a_target.Destroyable.IsDead)
		{
			return false;
		}

		if (m_hitTargets.Contains(a_target))
		{
			return false;
		}

		return true;
	}
}
