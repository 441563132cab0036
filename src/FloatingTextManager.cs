using UnityEngine;

/// <summary>
/// Makes the floating texts of the game, one prefab per category, at a position in the world.
/// </summary>
public class FloatingTextManager : MonoBehaviour
{
    [System.Serializable]
    public class CategoryPrefab
    {
        public FloatingText.Category Category;
        public FloatingText Prefab;
    }

    [SerializeField] private CategoryPrefab[] m_prefabs = new CategoryPrefab[0];

    public static FloatingTextManager Instance { get; private set; }

    private void Awake()
    {
        // The last manager to wake becomes the instance.
        Instance = this;
    }

    private void OnDestroy()
    {
        // Cleared only if this is still the instance, so destroying an older manager leaves a
        // newer one in place.
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// A new text of a category at a position, or null when the category has no prefab.
    /// a_inCombat is false for texts over the cards of the table rather than over combatants.
    /// </summary>
    public FloatingText Create(FloatingText.Category a_category, Vector3 a_position, bool a_inCombat = true)
    {
        // The first entry with the category and a prefab wins. Later duplicates are ignored.
        foreach (CategoryPrefab categoryPrefab in m_prefabs)
        {
            if (categoryPrefab.Category == a_category && categoryPrefab.Prefab != null)
                return ObjectUtils.Instantiate(categoryPrefab.Prefab, transform, a_position, Quaternion.identity);
        }
        return null;
    }
}
