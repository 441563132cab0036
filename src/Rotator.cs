/*
 * Spins the object every frame by m_speed, in Euler degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	[SerializeField]
	private Vector3 m_speed;

	private void Update()
	{
		base.transform.Rotate(this.m_speed * Time.deltaTime);
	}
}
