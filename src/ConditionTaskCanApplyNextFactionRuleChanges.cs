using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// Can the rule changes for the next wave be applied, check that the previous faction are now fully defeated
/// </summary>
[Category("Rule Changes")]
[Name("Can Apply Next Faction Rule Change")]
public class ConditionTaskCanApplyNextFactionRuleChanges : ConditionTask
{
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<CreatureType> m_faction = new BBParameter<CreatureType>();

    #region Constructors

    /// <summary>
    /// info
    /// </summary>
    protected override string info
    {
        get { return "Can apply next faction rule changes for " + m_faction; }
    }

    #endregion
    #region Protected Methods

    /// <summary>
    /// check condition
    /// </summary>
    /// <returns></returns>
    protected override bool OnCheck()
    {
        FactionRuleChanges instance = FactionRuleChanges.Instance;
        if (instance == null)
            return false;

        // m_faction is a flag set. An empty set has no faction to test and fails.
        if (m_faction.value == 0)
            return false;
        System.Array creatureTypes = System.Enum.GetValues(typeof (CreatureType));
        for (int i = 0; i < creatureTypes.Length; ++i)
        {
            CreatureType type = (CreatureType) creatureTypes.GetValue(i);
            // Every flag in the set must allow its next rule changes, and one refusal fails the
            // whole check. With two factions set, both must pass.
            if ((m_faction.value & type) != 0)
            {
                if (!instance.CanApplyNextRuleChanges(type))
                    return false;
            }
        }
        return true;
    }

    #endregion
}
