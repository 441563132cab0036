/*
 * Shows an equipment card's fame requirement and toggles pass or fail visuals. The whole widget is
 * hidden when no fame is required, and non-equipment cards leave it as it was.
 */
using UnityEngine;

public class CardInfoFameRequirement : CardInfoComponent
{
    [SerializeField]
    UILabel m_label;
    [SerializeField]
    GameObject[] m_passState;
    [SerializeField]
    GameObject m_failState;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        var equipmentCard = a_card as EquipmentCard;
        if (equipmentCard != null)
        {
            if (equipmentCard.RequiredFame > 0)
            {
                gameObject.SetActive(true);

                m_label.text = equipmentCard.RequiredFame.ToString();

                // On the challenge map the requirement always counts as met. Elsewhere a player
                // must exist with fame at least the requirement, so 12 fame meets 10, and having
                // no player counts as failure.
                bool meetsRequirement = Game.Instance.ActiveGameState is GameState_ChallengeMap;
                if (!meetsRequirement)
                {
                    meetsRequirement = Player.Instance != null && Player.Instance.Fame.Get() >= equipmentCard.RequiredFame;
                }

                foreach (GameObject stateObject in m_passState)
                {
                    stateObject.SetActive(meetsRequirement);
                }

                if (m_failState != null)
                {
                    m_failState.SetActive(!meetsRequirement);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
