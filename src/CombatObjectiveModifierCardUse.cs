/*
 * Summarizes a modifier-card goal and reports its configured cards through GetCards. OnInit just
 * invokes the callback.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;


[Name("Modifier Card Use - NOT WORKING")]
public class CombatObjectiveModifierCardUse : CombatObjective {
    #region CombatObjectiveModifierCardUse_public_properties

    public override string Summary {
        get {
            string summary = "Use ";

            // An empty list reads as "any modifier card"; otherwise the summary speaks of the
            // selected cards without naming them.
            if (m_modifierCards.Count == 0) {
                summary += "any modifier card ";
            }
            else {
                summary += "any selected modifier card ";
            }

            return summary;
        }
    }

    public override string SuccessVarName { get { return "Modifier Card Use Success"; } }

    #endregion

    #region CombatObjectiveModifierCardUse_variables

    [UnityEngine.SerializeField] public List<ModifierCard> m_modifierCards = new List<ModifierCard>();
    [UnityEngine.SerializeField] public int m_requiredUses;
    #endregion

    #region CombatObjectiveModifierCardUse_protected_methods
    protected override void OnInit(System.Action a_callback) {
        if (a_callback != null) {
            a_callback();
        }
    }

    #endregion

    #region ICardHolder
    /// <summary>
    /// Get all cards held by this objective
    /// </summary>
    public override IEnumerable<Card> GetCards()
    {
        for (int i = 0; i < m_modifierCards.Count; i++)
        {
            var card = m_modifierCards[i];
            // Null list entries are skipped.
            if (card != null)
            {
                yield return card;
            }
        }
    }
    #endregion

}
