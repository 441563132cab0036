/*
 * On Start, applies the configured solver iteration count to each listed Rigidbody.
 */
using UnityEngine;

public class SolverItterationCount : MonoBehaviour
{
	[SerializeField]
	private Rigidbody[] m_rigidBodies;

	[SerializeField]
	private int m_solverIterationCount;

	private void Start()
	{
		for (int i = 0; i < this.m_rigidBodies.Length; i++)
		{
			this.m_rigidBodies[i].solverIterations = this.m_solverIterationCount;
		}
	}
}
