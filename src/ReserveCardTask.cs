/*
 * Sends the task's equipment card to the reserve deck and ends when reserving completes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
[Name("Reserve Equipment Card")]
public class ReserveCardTask : ActionTaskCard {
    [SerializeField, HideInInspector]
    public bool m_instant;

    /// <summary>
    /// Instant mode uses a zero deal duration. Otherwise the deal takes half a second.
    /// </summary>
    private float DealDuration { get { return m_instant ? 0f : 0.5f; } }
    protected override string info { get { return "Reserve " + agentInfo; } }

    protected override void OnExecute() {
        EquipmentCard equipmentCard = Card as EquipmentCard;

        if (equipmentCard != null) {
            PlayerEquipment.Reserve(equipmentCard, DeckManager.Instance.ReserveDeck, OnReserveComplete, DealDuration);
        }
        else {
            // Non-equipment cards skip reserving, and the completion handler is called directly.
            OnReserveComplete(null, null);
        }
    }

    private void OnReserveComplete(Card a_card, CardContainer a_container) {
        EndAction();
    }
}
