/*
 * A card that, on activation, calls the static OnChanceActivated handler with its configured
 * chance type and then finishes through EndActivate. Its minigame effect names extend the base
 * names with "_chance_" and the lowercase chance type.
 */
using UnityEngine;

using Fentera.Data;

public class ChanceCard : Card
{
    [SerializeField]
    private CardData m_cardData;

    //Called when the chance card is activated
    public delegate void OnChanceActivatedHandler(ChanceType a_chanceType);
    /// <summary>
    /// Static, so one handler is shared by every chance card.
    /// </summary>
    public static OnChanceActivatedHandler OnChanceActivated { get; set; }

    [SerializeField]
    private ChanceType m_chanceType;

    public override CardData CardData { get { return m_cardData; } protected set { m_cardData = value; } }

    public override CardType CardType
    {
        get { return global::CardType.Chance; }
    }

    public ChanceType ChanceType
    {
        get { return m_chanceType; }
    }

    public override string OnMinigameChooseEffect
    {
        // For example, a chance type named Gold turns the base name into base + "_chance_gold".
        get { return base.OnMinigameChooseEffect + "_chance_" + ChanceType.ToString().ToLower(); }
    }

    public override string OnMinigameWheelEffect
    {
        get { return base.OnMinigameWheelEffect + "_chance_" + ChanceType.ToString().ToLower(); }
    }

    protected override void OnActivate(System.Action<Card> a_callback)
    {
        // With no subscriber, activation still completes through EndActivate.
        if (OnChanceActivated != null)
        {
            OnChanceActivated(m_chanceType);
        }
        
        EndActivate(a_callback);
    }
}
