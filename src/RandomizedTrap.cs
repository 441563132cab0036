/*
 * On Awake, keeps at most one child transform active as the live trap and deactivates the rest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomizedTrap : MonoBehaviour
{
	private Transform[] m_traps;

	[SerializeField]
	[Range(0f, 1f)]
	private float m_chanceOfAnyTrap = 1f;

	private void Awake()
	{
		HashSet<Transform> hashSet = new HashSet<Transform>();
		foreach (Transform item in base.transform)
		{
			hashSet.Add(item);
		}
		hashSet.Remove(base.transform);
		m_traps = hashSet.ToArray();
		// With a chance of 1 the roll can never exceed it, so one child is always kept; otherwise
		// every child is hidden when the roll comes out higher.
		if (Random.Range(0f, 1f) > m_chanceOfAnyTrap)
		{
			for (int j = 0; j < m_traps.Length; j++)
			{
				if ((bool)m_traps[j])
				{
					m_traps[j].gameObject.SetActive(false);
				}
				else
				{
					Debug.LogError("Trap is missing from randomized trap");
				}
			}
			return;
		}
		// Each child is equally likely to be picked, and only the chosen index is set active.
		int chosen = Random.Range(0, m_traps.Length);
		for (int k = 0; k < m_traps.Length; k++)
		{
			if ((bool)m_traps[k])
			{
				m_traps[k].gameObject.SetActive(k == chosen);
			}
			else
			{
				Debug.LogError("Trap is missing from randomized trap");
			}
		}
	}
}
