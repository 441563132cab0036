/*
 * Puts the player's colour set material for m_materialType into one slot of this renderer's
 * sharedMaterials on enable, and clears that slot on disable. Apply and Revert can also be called
 * directly. An index outside the material array changes nothing.
 */
using UnityEngine;

public class PlayerColourTexture : MonoBehaviour
{
    [SerializeField] private PlayerColourSet.ColourSkinType m_materialType;
    [SerializeField] private int m_materialIndex;

    public PlayerColourSet.ColourSkinType MaterialType { get { return m_materialType; } }

    void OnEnable()
    {
        if(Player.Instance != null && Player.Instance.Customisation.ColourSet != null)
        {
            Apply(Player.Instance.Customisation.ColourSet.Material(m_materialType));
        }
    }

    void OnDisable()
    {
        Revert();
    }

    public void Apply(Material a_material)
    {
        var renderer = GetComponent<Renderer>();
        if(renderer)
        {
            // sharedMaterials returns a copy of the array, so the edited array must be assigned
            // back.
            var materials = renderer.sharedMaterials;
            if(m_materialIndex >= 0 && m_materialIndex < renderer.sharedMaterials.Length)
            {
                materials[m_materialIndex] = a_material;
                renderer.sharedMaterials = materials;
            }
        }
    }

    public void Revert()
    {
        var renderer = GetComponent<Renderer>();
        if(renderer)
        {
            var materials = renderer.sharedMaterials;
            if(m_materialIndex >= 0 && m_materialIndex < materials.Length)
            {
                // Revert leaves the slot empty rather than restoring what was there before Apply.
                materials[m_materialIndex] = null;
                renderer.sharedMaterials = materials;
            }
        }
    }
}
