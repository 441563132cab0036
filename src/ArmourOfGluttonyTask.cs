/*
 * Grows an armour card's defence with the player's food above a threshold. The bonus already added
 * is kept in a blackboard value, so each run replaces the previous bonus instead of stacking on
 * it.
 */
using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Bespoke")]
[Name("Armour of Gluttony")]
public class ArmourOfGluttonyTask : ActionTask
{
    [SerializeField, HideInInspector]
    [RequiredField]
    public BBParameter<int> m_foodThreshold;

    [SerializeField, HideInInspector]
    [RequiredField]
    public BBParameter<int> m_foodInterval;

    [SerializeField, HideInInspector]
    [RequiredField]
    public BBParameter<int> m_foodMaximum;

    [SerializeField, HideInInspector]
    [RequiredField]
    public BBParameter<float> m_defencePercentageIncrement;

    [SerializeField, HideInInspector]
    [RequiredField]
    public BBParameter<int> m_currentDefenceAdded;

    /// <summary>
    /// Food above the threshold, capped at the maximum, is split into intervals rounded up, and
    /// each interval adds a percentage of base defence, floored. E.g. food 25, threshold 10,
    /// maximum 20, interval 4, increment 0.05 and base 40 give 15, 4 steps, 0.2, 8. Expects a
    /// positive interval.
    /// </summary>
    public static int CalculateDefenceAdded(float a_baseDefence, int a_foodThreshold, int a_foodInterval, int a_foodMaximum, float a_defencePercentageIncrement)
    {
        int food = Player.Instance.Food.Get();
        food = Mathf.Clamp(food - a_foodThreshold, 0, a_foodMaximum);

        int steps = Mathf.CeilToInt((float)food / (float)a_foodInterval);
        float totalPercentage = steps * a_defencePercentageIncrement;
        return Mathf.FloorToInt(a_baseDefence * totalPercentage);
    }

    protected override void OnExecute()
    {
        EquipmentCard armourCard = this.ownerSystem.agent.GetComponent<EquipmentCard>();

        if (armourCard != null &&
            armourCard.EquipmentCategory == Equipment.EquipmentType.Armour)
        {
            // Removing the last bonus recovers the base defence, e.g. 48 with 8 added gives 40;
            // only the difference to the new total is then applied.
            float baseDefence = armourCard.DefenceValue - this.m_currentDefenceAdded.value;
            int totalDefenceAdded = ArmourOfGluttonyTask.CalculateDefenceAdded(baseDefence,
                                                                               this.m_foodThreshold.value,
                                                                               this.m_foodInterval.value,
                                                                               this.m_foodMaximum.value,
                                                                               this.m_defencePercentageIncrement.value);
            int toAdd = totalDefenceAdded - this.m_currentDefenceAdded.value;
            armourCard.DefenceValue += toAdd;

            this.m_currentDefenceAdded.value = totalDefenceAdded;
        }

        this.EndAction();
    }
}
