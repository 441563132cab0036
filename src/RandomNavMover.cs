/*
 * Makes an object wander across the NavMesh. After m_initialDelay, ChooseDirection picks a random
 * horizontal heading and reschedules itself after a random time within m_moveDuration. Update
 * accelerates toward that heading, caps the speed and moves the transform along the NavMesh,
 * bouncing off edges. Until the first heading is picked the direction is zero, so the object only
 * coasts.
 */
using UnityEngine;
using UnityEngine.AI;

public class RandomNavMover : MonoBehaviour
{
	[SerializeField]
	private float m_initialDelay = 2f;

	[SerializeField]
	private Vector2 m_moveDuration = new Vector2(1f, 3f);

	[SerializeField]
	private float m_acceleration = 10f;

	[SerializeField]
	private float m_maxVelocity = 5f;

	private Vector3 m_direction;

	private Vector3 m_velocity;

	private void Start()
	{
		base.Invoke("ChooseDirection", this.m_initialDelay);
	}

	private void Update()
	{
		this.m_velocity += this.m_direction * this.m_acceleration * Time.deltaTime;
		float magnitude = this.m_velocity.magnitude;
		// Normalizing and rescaling caps the speed without changing its direction; a speed of 6
		// with the default max of 5 becomes 5.
		this.m_velocity.Normalize();
		this.m_velocity *= Mathf.Min(magnitude, this.m_maxVelocity);
		Vector3 step = this.m_velocity * Time.deltaTime;
		Vector3 target = base.transform.position + step;
		NavMeshHit navMeshHit;
		// When an edge is hit, the step is shortened by the hit distance, and a heading pointing
		// into the edge is mirrored across its normal.
		if (NavMesh.Raycast(base.transform.position, target, out navMeshHit, 1))
		{
			target = base.transform.position + step * navMeshHit.distance;
			if (Vector3.Dot(this.m_direction, navMeshHit.normal) < 0f)
			{
				Vector3 refDir = Vector3.Reflect(this.m_direction, navMeshHit.normal);
				this.m_direction = refDir;
			}
		}
		// The move snaps to the NavMesh within 0.1 units; if no point is found the object stays
		// put this frame.
		if (NavMesh.SamplePosition(target, out navMeshHit, 0.1f, 1))
		{
			base.transform.position = navMeshHit.position;
		}
	}

	private void ChooseDirection()
	{
		float angle = UnityEngine.Random.Range(0f, 360f);
		this.m_direction = Quaternion.Euler(0f, angle, 0f) * Vector3.forward;
		base.Invoke("ChooseDirection", UnityEngine.Random.Range(this.m_moveDuration.x, this.m_moveDuration.y));
	}
}
