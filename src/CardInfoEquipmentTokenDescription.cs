using Fentera.Data;
using UnityEngine;

public class CardInfoEquipmentTokenDescription : CardInfoComponent
{
    [SerializeField]
    private UILabel m_descriptionLabel;
    [SerializeField]
    private UILabel m_requirementsLabel;
    [SerializeField, Tooltip("Used when progress text is embedded into the description")]
    private UILabel m_soloDescriptionLabel;
    [SerializeField]
    private StringLink m_progressString;
    [SerializeField]
    private StringLink m_completeString;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        // Hidden first so that it stays hidden unless a goal is shown; only the progress path
        // below activates it again.
        this.gameObject.SetActive(false);
        if (m_hideIfUnseen && !Card.IsSeen(a_card, ProfileManager.Instance.Profile))
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            // if there are no tokens or shards available then there is no point in showing the progress
            if (DisplayGoalProgress(a_card))
            {
                EquipmentCard equipmentCard = a_card as EquipmentCard;
                EquipmentData data = EquipmentStats.Instance.GetDataForCard(equipmentCard);

                int goalProgress = EquipmentStats.GetGoalProgress(equipmentCard, data);

                // if this equipment's goal is just a description then show that instead of a progress counter
                EquipmentCard.CombatUnlockGoal goal = equipmentCard.TokenUnlockGoal;
                // A goal with no stat type has nothing to count. Its text goes in the solo label,
                // and the other two labels are blanked.
                if (goal.GoalTime == EquipmentCard.EquipmentStatType.None)
                {
                    m_requirementsLabel.text = string.Empty;
                    UIUtils.SetLabelText(m_soloDescriptionLabel, goal.UnlockDescription, equipmentCard.StringLibrary);
                    m_descriptionLabel.text = string.Empty;
                }
                else
                {
                    int goalThreshold = (int)equipmentCard.TokenUnlockGoal.Quantity;

                    // Example: progress 3 against a threshold of 5 fills the progress string with
                    // {3, 5}. At 5 or more, the complete string is shown instead.
                    object[] unlockParams = new object[] { goalProgress, goalThreshold };

                    if (goalProgress >= goalThreshold)
                    {
                        UIUtils.SetLabelText(m_requirementsLabel, m_completeString);
                    }
                    else
                    {
                        UIUtils.SetLabelText(m_requirementsLabel, m_progressString, unlockParams);
                    }

                    UIUtils.SetLabelText(m_descriptionLabel, goal.UnlockDescription, equipmentCard.StringLibrary);
                    // Each branch fills one description label and blanks the other, so a reused
                    // panel never shows both.
                    m_soloDescriptionLabel.text = string.Empty;
                }

                this.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True if the card can give tokens, or if shards are enabled and it can still give a shard.
    /// When false, the component stays hidden.
    /// </summary>
    private bool DisplayGoalProgress(Card a_card)
    {
        // if the card CanGiveTokens (ie. it's the active equipment in combat) then assume that the breakdown goal is active
        if (a_card.CanGiveTokens)
        {
            return true;
        }

        // if the card CanGiveShard then it will be waiting on the first window reward
        if (!ShardManager.DISABLE_SHARDS && ShardManager.CanGiveShard(a_card, ProfileManager.Instance.Profile))
        {
            return true;
        }

        return false;
    }
}
