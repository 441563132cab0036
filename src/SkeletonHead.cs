/*
 * Builds a random skeleton head on Start. One skull is picked uniformly from the regular and
 * special lists combined. Only a regular skull also rolls each accessory. The jaw and the others
 * are rolled independently whichever skull was chosen.
 */
using System;
using UnityEngine;

public class SkeletonHead : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_skulls;

	[SerializeField]
	private GameObject[] m_specialSkulls;

	[SerializeField]
	private SkeletonHead.ObjectChance[] m_skullAccessories;

	[SerializeField]
	private SkeletonHead.ObjectChance m_jaw;

	[SerializeField]
	private SkeletonHead.ObjectChance[] m_others;

	private void Start()
	{
		// The integer Range excludes its upper bound, so every entry is equally likely; with 3
		// regular skulls and 1 special, the special has a 1 in 4 chance.
		int index = UnityEngine.Random.Range(0, this.m_skulls.Length + this.m_specialSkulls.Length);
		if (index < this.m_skulls.Length)
		{
			GameObject skull = this.m_skulls[index];
			if (skull != null)
			{
				skull.SetActive(true);
			}
			foreach (SkeletonHead.ObjectChance objectChance in this.m_skullAccessories)
			{
				// Random.value lies in 0..1 inclusive, so a Chance of 1 always activates the
				// object.
				if (UnityEngine.Random.value <= objectChance.Chance)
				{
					objectChance.Object.SetActive(true);
				}
			}
		}
		else
		{
			GameObject specialSkull = this.m_specialSkulls[index - this.m_skulls.Length];
			if (specialSkull != null)
			{
				specialSkull.SetActive(true);
			}
		}
		if (UnityEngine.Random.value <= this.m_jaw.Chance)
		{
			this.m_jaw.Object.SetActive(true);
		}
		foreach (SkeletonHead.ObjectChance objectChance2 in this.m_others)
		{
			if (UnityEngine.Random.value <= objectChance2.Chance)
			{
				objectChance2.Object.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Pairs an object with its activation probability.
	/// </summary>
	[Serializable]
	public class ObjectChance
	{
		public GameObject Object;

		public float Chance;
	}
}
