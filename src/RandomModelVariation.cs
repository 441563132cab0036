using System;
using UnityEngine;

public class RandomModelVariation : ModelAttachment
{
	[SerializeField]
	private RandomModelVariation.VariationDefinition[] m_variationDefinitions;

	public override void Init(Model a_model, IModelOwner a_owner)
	{
		float num = 0f;
		for (int i = 0; i < this.m_variationDefinitions.Length; i++)
		{
			num += this.m_variationDefinitions[i].Weight;
		}
		float num2 = UnityEngine.Random.Range(0f, num);
		RandomModelVariation.VariationDefinition variationDefinition = this.m_variationDefinitions[0];
		num = 0f;
		for (int j = 0; j < this.m_variationDefinitions.Length; j++)
		{
			float num3 = num + this.m_variationDefinitions[j].Weight;
			if (num2 > num && num2 <= num3)
			{
				variationDefinition = this.m_variationDefinitions[j];
				break;
			}
			num = num3;
		}
		foreach (GameObject gameObject in variationDefinition.DisableGameObjects)
		{
			gameObject.SetActive(false);
		}
		foreach (GameObject gameObject2 in variationDefinition.EnableGameObjects)
		{
			gameObject2.SetActive(true);
		}
		foreach (RandomModelVariation.MaterialSwap materialSwap in variationDefinition.MaterialSwaps)
		{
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
