/*
 * Puts the player's ethnicity-set skin material into one slot of this object's renderer while the
 * component is enabled, and sets that slot to null on disable. An index outside the material array
 * is ignored.
 */
using UnityEngine;

public class PlayerSkinMaterial : MonoBehaviour 
{
	[SerializeField]
	private int m_materialIndex;

	void OnEnable()
	{
		Apply(Player.Instance.Customisation.EthnicitySet.SkinMaterial);
	}

	void OnDisable()
	{
		Revert();
	}

	public void Apply(Material a_material)
	{
		Renderer pRenderer = GetComponent<Renderer>();
		if (pRenderer)
		{
			// sharedMaterials returns a copy of the array, so the edited array has to be assigned
			// back.
			var materials = pRenderer.sharedMaterials; //Make sure we pull out all materials
			if (m_materialIndex >= 0 && m_materialIndex < pRenderer.sharedMaterials.Length)
			{
				materials[m_materialIndex] = a_material;
				pRenderer.sharedMaterials = materials;
			}
		}
	}

	public void Revert()
	{
		Renderer pRenderer = GetComponent<Renderer>();

		if (pRenderer)
		{
			var materials = pRenderer.sharedMaterials; //Make sure we pull out all materials

			if (m_materialIndex >= 0 && m_materialIndex < materials.Length)
			{
				materials[m_materialIndex] = null;
				pRenderer.sharedMaterials = materials;
			}
		}
	}
}
