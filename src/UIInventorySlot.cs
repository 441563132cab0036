using UnityEngine;

// A slot of the boss loadout's inventory: the card container that holds the equipment put in it.
public class UIInventorySlot : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector; the slot never creates or replaces it.
    /// </summary>
    [SerializeField]
    private CardContainer m_container;

    public CardContainer Container
    {
        get { return m_container; }
    }
}
