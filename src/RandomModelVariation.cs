/*
 * When the model attachment is initialized, picks one variation definition at random, weighted by
 * Weight, and applies it. Applying it disables the listed objects, enables others and replaces
 * renderer material arrays.
 */
using System;
using UnityEngine;

public class RandomModelVariation : ModelAttachment
{
	[SerializeField]
	private RandomModelVariation.VariationDefinition[] m_variationDefinitions;

	public override void Init(Model a_model, IModelOwner a_owner)
	{
		// The total weight sets the range of the roll.
		float weightSum = 0f;
		for (int i = 0; i < this.m_variationDefinitions.Length; i++)
		{
			weightSum += this.m_variationDefinitions[i].Weight;
		}
		// Each definition owns the interval (running sum, running sum + weight]. Example: weights
		// 1 and 3 give a sum of 4; a roll of 2.5 misses (0,1] and lands in (1,4], picking the
		// second. A roll of exactly 0, or all weights zero, matches nothing and keeps the first
		// definition.
		float roll = UnityEngine.Random.Range(0f, weightSum);
		// Fallback choice; the array must hold at least one definition.
		RandomModelVariation.VariationDefinition variationDefinition = this.m_variationDefinitions[0];
		weightSum = 0f;
		for (int j = 0; j < this.m_variationDefinitions.Length; j++)
		{
			float nextWeightSum = weightSum + this.m_variationDefinitions[j].Weight;
			if (roll > weightSum && roll <= nextWeightSum)
			{
				variationDefinition = this.m_variationDefinitions[j];
				break;
			}
			weightSum = nextWeightSum;
		}
		// Disabling runs before enabling, so an object listed in both ends up active.
		foreach (GameObject disabledObject in variationDefinition.DisableGameObjects)
		{
			disabledObject.SetActive(false);
		}
		foreach (GameObject enabledObject in variationDefinition.EnableGameObjects)
		{
			enabledObject.SetActive(true);
		}
		foreach (RandomModelVariation.MaterialSwap materialSwap in variationDefinition.MaterialSwaps)
		{
			// Assigning sharedMaterials sets the array without creating per-renderer material
			// copies.
			materialSwap.Renderer.sharedMaterials = materialSwap.ReplacementMaterials;
		}
	}

	[Serializable]
	private class MaterialSwap
	{
		[SerializeField]
		private Renderer m_renderer;

		[SerializeField]
		private Material[] m_replacementMaterials;

		public Renderer Renderer
		{
			get
			{
				return this.m_renderer;
			}
		}

		public Material[] ReplacementMaterials
		{
			get
			{
				return this.m_replacementMaterials;
			}
		}
	}

	[Serializable]
	private class VariationDefinition
	{
		[SerializeField]
		private float m_weight;

		[SerializeField]
		private GameObject[] m_enableGameObjects;

		[SerializeField]
		private RandomModelVariation.MaterialSwap[] m_materialSwaps;

		[SerializeField]
		private GameObject[] m_disableGameObjects;

		public GameObject[] EnableGameObjects
		{
			get
			{
				return this.m_enableGameObjects;
			}
		}

		public RandomModelVariation.MaterialSwap[] MaterialSwaps
		{
			get
			{
				return this.m_materialSwaps;
			}
		}

		public GameObject[] DisableGameObjects
		{
			get
			{
				return this.m_disableGameObjects;
			}
		}

		public float Weight
		{
			get
			{
				return this.m_weight;
			}
		}
	}
}
