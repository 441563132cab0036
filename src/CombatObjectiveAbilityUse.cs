/*
 * Counts the player's ability uses during combat and completes once the count reaches
 * m_requiredUses. It can optionally count only uses tied to the listed equipment cards. OnInit
 * hooks PlayerController's ability event, and OnFinished, which Complete runs, unhooks it, so uses
 * after completion are not counted.
 */
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion.Design;

[Name("Ability Use")]
public class CombatObjectiveAbilityUse : CombatObjective {
    #region CombatObjectiveAbilityUse_public_properties

    public override string Summary {
        get {
            string summary = "Use ";

            if (m_equipmentCards.Count == 0) {
                summary += "any ability ";
            }
            else {
                summary += "ability on selected equipment cards";
            }

            // The count is appended after the text above. For example, 3 uses with an empty list
            // gives "Use any ability 3 times".
            summary += m_requiredUses + " times";
            
            return summary;
        } 
    }

    public override string SuccessVarName { get { return "Ability Use Success"; } }

    #endregion

    #region CombatObjectiveAbilityUse_variables

    /// <summary>
    /// Card links compared by AssetGuid against the player's equipped weapon or artifact card. An
    /// empty list means any ability counts.
    /// </summary>
    [UnityEngine.SerializeField] public List<CardLink> m_equipmentCards = new List<CardLink>();
    [UnityEngine.SerializeField] public int m_requiredUses;
    /// <summary>
    /// Runtime counter that is not serialized, so it starts at zero for each instance.
    /// </summary>
    private int m_uses = 0;

    #endregion

    #region CombatObjectiveAbilityUse_protected_methods

    protected override void OnInit(System.Action a_callback) {
        PlayerController.Instance.OnAbilityUse += OnAbilityUse;

        if (a_callback != null) {
            a_callback();
        }
    }

    protected override void OnFinished() {
        PlayerController.Instance.OnAbilityUse -= OnAbilityUse;
    }

    #endregion

    #region CombatObjectiveAbilityUse_private_methods

    private void OnAbilityUse(Ability a_ability, Targetable a_targetable) {
        // With a filter set, only abilities on an Equipment component count. The match is made
        // against the card currently in the player's weapon or artifact slot, not against the
        // ability's own card.
        if (m_equipmentCards.Count > 0) {
            Equipment e = a_ability.GetComponent<Equipment>();
            if (e != null) {
                Weapon w = e as Weapon;
                if (w != null) {
                    if (m_equipmentCards.Any(m => m.AssetGuid == Player.Instance.InventoryData.Weapon.Card.AssetGuid)) { m_uses++; }
                }
                Artifact a = e as Artifact;
                if (a != null) {
                    if (m_equipmentCards.Any(x => x.AssetGuid == Player.Instance.InventoryData.Artifact.Card.AssetGuid)) { m_uses++; }
                }
            }
        }
        else {
            m_uses++;
        }
        
        // Checked after every ability use, so a required count of 0 still needs one use. For
        // example, a required count of 2 completes on the second counted use.
        if (m_uses >= m_requiredUses) {
            CombatEncounter.CompleteContext completeContext = new CombatEncounter.CompleteContext {
                Success = true,
            };
            Complete(completeContext);
        }
    }

    #endregion

    #region ICardHolder

    /// <summary>
    /// Get all cards held by this objective
    /// </summary>
    public override IEnumerable<Card> GetCards()
    {
        for (int i = 0; i < m_equipmentCards.Count; i++)
        {
            // Links that resolve to null are skipped rather than yielded.
            Card result = m_equipmentCards[i].Resolve();
            
            if (result != null)
            {
                yield return result;
            }
        }
    }

    #endregion

}
