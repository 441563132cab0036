/*
 * A card condition that passes when the agent encounter card is completed, revealed, or either,
 * with each state counted only if its flag is set; info describes the chosen combination and warns
 * when neither flag is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// checks whether an encounter card is completed or revealed
/// </summary>
[Name("Encounter")]
[Category("Card")]
public class ConditionTaskEncounterCard : ConditionTaskCard
{
    /// <summary>
    /// Both flags default to true, so an unchanged task passes when the encounter is completed or
    /// revealed.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<bool> m_completed = true;
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<bool> m_revealed = true;

    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        EncounterCard encounter = Card as EncounterCard;
        if (encounter == null)
            return false;

        // A null or false flag turns off its half; for example, completed false and revealed true
        // on a revealed card gives true, while both off always gives false.
        bool completed = m_completed != null && m_completed.value == true && encounter.Complete;

        bool revealed = m_revealed != null && m_revealed.value == true && encounter.Revealed;

        return completed || revealed;
    }

    /// <summary>
    /// info
    /// </summary>
    protected override string info 
    { 
        get 
        {
            bool completed = m_completed != null && m_completed.value == true;
            bool revealed = m_revealed != null && m_revealed.value == true;

            if (completed)
            {
                if (revealed)
                {
                    return "Encounter is completed or revealed";
                }
                else
                {
                    return "Encounter is completed";
                }
            }
            else 
            {
                if (revealed)
                {
                    return "Encounter is revealed";
                }
            }

            // Reached only when neither flag is set, the one setup in which OnCheck can never
            // pass.
            return "<b>*MUST SELECT COMPLETED/REVEALED*</b>";
        } 
    }

    #endregion
}
