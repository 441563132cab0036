/*
 * Scene-wide registry for the card source components assigned in the inspector, one per kind of
 * source such as stockpile, discard, inventory and rewards. The static Instance is set in Awake
 * and cleared in OnDestroy. It is therefore null before this object wakes and after it is
 * destroyed, and with several instances it holds the one that woke last.
 */
using UnityEngine;

public class GetCardSources : MonoBehaviour
{
    [SerializeField]
    private GetCardSourceDefault m_default;

    [SerializeField]
    private GetCardSourceDefaultAndDiscard m_defaultAndDiscard;

    [SerializeField]
    private GetCardSourceDiscard m_discard;

    [SerializeField]
    private GetCardSourceInventory m_inventory;

    [SerializeField]
    private GetCardSourceEquippedCards m_equippedCards;

    [SerializeField]
    private GetCardSourceStockpile m_stockpile;

    [SerializeField]
    private GetCardSourceStockpileAndDiscard m_stockpileAndDiscard;

    [SerializeField]
    private GetCardSourceReward m_rewards;

    /// <summary>
    /// Static, so callers reach the sources without a scene reference.
    /// </summary>
    private static GetCardSources m_instance;

    public static GetCardSources Instance
    {
        get { return m_instance; }
    }

    public GetCardSourceDefault Default
    {
        get { return m_default; }
    }

    public GetCardSourceDefaultAndDiscard DefaultAndDiscard
    {
        get { return m_defaultAndDiscard; }
    }

    public GetCardSourceDiscard Discard
    {
        get { return m_discard; }
    }

    public GetCardSourceInventory Inventory
    {
        get { return m_inventory; }
    }

    public GetCardSourceEquippedCards EquippedCards
    {
        get { return m_equippedCards; }
    }

    public GetCardSourceStockpile Stockpile
    {
        get { return m_stockpile; }
    }

    public GetCardSourceStockpileAndDiscard StockpileAndDiscard
    {
        get { return m_stockpileAndDiscard; }
    }

    public GetCardSourceReward Rewards
    {
        get { return m_rewards; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
}
