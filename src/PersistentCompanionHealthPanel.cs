/*
 * Shows the player's companion health as a number. OnEnable clears the label and caches the
 * companion card's stats when a player and a companion card exist, and Update writes the current
 * health to the label each frame.
 */
using UnityEngine;

public class PersistentCompanionHealthPanel : MonoBehaviour
{
    [SerializeField]
    Transition m_transition;

    [SerializeField]
    UILabel m_healthLabel;

    CompanionStats m_companionStats;

    public Transition Transition
    {
        get { return m_transition; }
    }

    void OnEnable()
    {
        m_healthLabel.text = string.Empty;

        Player player = Player.Instance;
        if(player == null)
        {
            return;
        }

        CompanionCard companionCard = player.CompanionCard;
        if(companionCard == null)
        {
            return;
        }

        m_companionStats = companionCard.Stats;
    }

    void Update()
    {
        if(m_companionStats != null)
        {
            m_healthLabel.text = m_companionStats.Health.Get().ToString();
        }
    }
}
