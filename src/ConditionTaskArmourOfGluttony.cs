/*
 * A condition that checks whether an armour card's food-based defence bonus is out of date. It
 * removes the bonus already applied from the card's defence and asks ArmourOfGluttonyTask what
 * bonus that base value should get under the food settings. It passes when that result differs
 * from the stored bonus.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Local imports.

[Category( "Bespoke" )]
[Name( "Armour of Gluttony" )]
public class ConditionTaskArmourOfGluttony : ConditionTask
{
    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<int> m_foodThreshold;

    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<int> m_foodInterval;

    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<int> m_foodMaximum;

    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<float> m_defencePercentageIncrement;

    [SerializeField]
    [HideInInspector]
    [RequiredField]
    public BBParameter<int> m_currentDefenceAdded;

    protected override bool OnCheck()
    {
        EquipmentCard card = ownerSystem.agent.GetComponent<EquipmentCard>();
        if( card != null && card.EquipmentCategory == Equipment.EquipmentType.Armour )
        {
            // Subtracting the stored bonus gives the defence before this effect, for example 12
            // defence with 4 added gives 8.
            float currentDefence = card.DefenceValue - m_currentDefenceAdded.value;

            int required = ArmourOfGluttonyTask.CalculateDefenceAdded( currentDefence, m_foodThreshold.value, m_foodInterval.value, m_foodMaximum.value, m_defencePercentageIncrement.value );
            return required != m_currentDefenceAdded.value;
        }

        // An agent without an EquipmentCard, or a card that is not armour, never passes.
        return false;
    }
}
