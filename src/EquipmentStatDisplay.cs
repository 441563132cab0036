/*
 * Shows one stat badge for an equipment card: damage for weapons, defence for defence equipment
 * with a positive default, or uses for artifacts. AttachCard hides both states first. SetStatValue
 * then activates the default state or the negative state and writes the integer value and the icon
 * sprite into it. The negative state is chosen only when the current value is below the card's
 * default value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentStatDisplay : MonoBehaviour
{
    /// <summary>
    /// One visual look for the badge: its root object, value label and icon.
    /// </summary>
    [Serializable]
    public class State
    {
        public GameObject BaseObject;
        public UILabel Label;
        public UISprite Sprite;
    }

    [SerializeField] private State m_defaultState;
    [SerializeField] private State m_negativeState;
    [SerializeField] private string m_damageSpriteName = "gui_icon_stat_damage";
    [SerializeField] private string m_defenceSpriteName = "gui_icon_stat_defence";
    [SerializeField] private string m_usesSpriteName = "gui_icon_stat_charge";
    [SerializeField] private string m_usesRechargeSpriteName = "gui_icon_stat_charge_recharge";


    private IEnumerable<State> States
    {
        get
        {
            yield return m_defaultState;
            yield return m_negativeState;
        }
    }


    public void AttachCard(Card a_card)
    {
        // disable all states
        foreach (var state in States)
        {
            state.BaseObject.SetActive(false);
        }

        if (a_card is EquipmentCard equipmentCard)
        {
            if (equipmentCard.Equipment is WeaponRef)
            {
                // Both values are floored before they are compared. Damage 4.7 against a default
                // of 5.2 gives 4 against 5 and the negative state. Damage 4.9 against 4.1 gives 4
                // against 4 and the default state.
                var damageApprox = Mathf.FloorToInt(equipmentCard.WeaponDamage);
                var damageApproxDef = Mathf.FloorToInt(equipmentCard.DefaultWeaponDamage);
                SetStatValue(damageApprox, damageApproxDef, m_damageSpriteName);
            }
            else if (equipmentCard.Equipment is DefenceEquipmentRef && equipmentCard.DefaultDefenceValue > 0)
            {
                float defValue = equipmentCard.DefenceValue;
                float defaultValue = equipmentCard.DefaultDefenceValue;
                var defenceApprox = Mathf.FloorToInt(defValue);
                var defenceApproxDef = Mathf.FloorToInt(defaultValue);
                SetStatValue(defenceApprox, defenceApproxDef, m_defenceSpriteName);
            }
            else if (equipmentCard.Equipment is ArtifactRef)
            {
                var artifactQuantity = Mathf.FloorToInt(equipmentCard.ArtifactQuantity);
                var artifactSprite = m_usesSpriteName;
                // A quantity of -1 or a per-combat quantity uses the recharge icon, and -1 is
                // still written as the text.
                if (artifactQuantity == -1 || equipmentCard.ArtifactQuantityAppliesPerCombat)
                {
                    artifactSprite = m_usesRechargeSpriteName;
                }
                // With no value to compare against, artifacts always use the default state.
                SetStatValue(artifactQuantity, null, artifactSprite);
            }
        }
    }


    private void SetStatValue(int a_value, int? a_compareTo, string a_spriteName)
    {
        var state = m_defaultState;
        if (a_compareTo.HasValue == true)
        {
            // Comparing an int with an int? is lifted, and HasValue above ensures a real value is
            // compared.
            if (a_value < a_compareTo)
            {
                state = m_negativeState;
            }
        }

        state.BaseObject.SetActive(true);
        state.Label.text = a_value.ToString();
        state.Sprite.spriteName = a_spriteName;
    }
}
