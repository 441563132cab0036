using UnityEngine;

/// <summary>
/// Holds one serialized material per ColourSkinType. A slot left unassigned in the inspector is
/// returned as null by its property and by Material.
/// </summary>
public class PlayerColourSet : MonoBehaviour
{
    /// <summary>
    /// The colour types for the player.
    /// </summary>
    public enum ColourSkinType
    {
        Model,
        Armor,
        Arms,
        Cape
    }

    [SerializeField]
    private Material m_modelMaterial;

    [SerializeField]
    private Material m_armorMaterial;

    [SerializeField]
    private Material m_armMaterial;

    [SerializeField]
    private Material m_capeMaterial;

    /// <summary>
    /// Gets the material of the model.
    /// </summary>
    public Material ModelMaterial
    {
        get { return m_modelMaterial; }
    }

    /// <summary>
    /// Gets the material for the armour.
    /// </summary>
    public Material ArmorMaterial
    {
        get { return m_armorMaterial; }
    }

    /// <summary>
    /// Gets the material for the arms.
    /// </summary>
    public Material ArmMaterial
    {
        get { return m_armMaterial; }
    }

    /// <summary>
    /// Gets the material for the cape.
    /// </summary>
    public Material CapeMaterial
    {
        get { return m_capeMaterial; }
    }

    /// <summary>
    /// Gets a corresponding material for the colour type.
    /// </summary>
    /// <param name="a_type">The type of material to get.</param>
    /// <returns>The material for the type.</returns>
    public Material Material(ColourSkinType a_type)
    {
        // Every current ColourSkinType member has a case here. A member added to the enum without
        // a case falls through to the null return.
        switch(a_type)
        {
            case ColourSkinType.Armor:
                return this.ArmorMaterial;
            case ColourSkinType.Model:
                return this.ModelMaterial;
            case ColourSkinType.Arms:
                return this.ArmMaterial;
            case ColourSkinType.Cape:
                return this.CapeMaterial;
        }

        // Reached only for values outside the declared members, such as an integer cast to
        // ColourSkinType.
        return null;
    }
}
