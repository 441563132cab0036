/*
 * Picks one material group at random on Awake and assigns its materials to every associated
 * renderer. The range's upper bound is exclusive, and an empty group array throws.
 */
using UnityEngine;
using System;

public class MaterialVariation : MonoBehaviour
{
	[Serializable]
	public class MaterialGroup
	{
		public Material[] Materials;
	}

	[SerializeField]
	private MaterialGroup[] m_materialGroups;

	[SerializeField]
	private Renderer[] m_associatedRenderers;

	private void Awake()
	{
		int randomIndex = UnityEngine.Random.Range(0, m_materialGroups.Length);

		MaterialGroup materialGroup = m_materialGroups[randomIndex];

		foreach (Renderer renderer in m_associatedRenderers)
		{
			renderer.sharedMaterials = materialGroup.Materials;
		}
	}
}
