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
		int num = UnityEngine.Random.Range(0, this.m_skulls.Length + this.m_specialSkulls.Length);
		if (num < this.m_skulls.Length)
		{
			GameObject gameObject = this.m_skulls[num];
			if (gameObject != null)
			{
				gameObject.SetActive(true);
			}
			foreach (SkeletonHead.ObjectChance objectChance in this.m_skullAccessories)
			{
				if (UnityEngine.Random.value <= objectChance.Chance)
				{
					objectChance.Object.SetActive(true);
				}
			}
		}
		else
		{
			GameObject gameObject2 = this.m_specialSkulls[num - this.m_skulls.Length];
			if (gameObject2 != null)
			{
				gameObject2.SetActive(true);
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

	[Serializable]
	public class ObjectChance
	{
		public GameObject Object;

		public float Chance;
	}
}
