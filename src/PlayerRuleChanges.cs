/*
 * Equips and unequips rule changes on the player by adding them to or removing them from the
 * player's rule-change data. Equipping reparents the object under the player, and unequipping
 * destroys it.
 */
using Fentera;
using UnityEngine;

public class PlayerRuleChanges
{
    public static void Equip(RuleChange a_ruleChange)
    {
        Debug.Log("Equipping Rule Change" + a_ruleChange.AssetId, a_ruleChange);
        RuleChanges.Add(Player.Instance.RuleChangesData, a_ruleChange);
        a_ruleChange.transform.parent = Player.Instance.transform;
    }

    public static void Unequip(RuleChange a_ruleChange)
    {
        Debug.Log("Unequipping Rule Change" + a_ruleChange.AssetId, a_ruleChange);
        RuleChanges.Remove(Player.Instance.RuleChangesData, a_ruleChange);
        Object.Destroy(a_ruleChange.gameObject);
    }

    public static void UnequipAll()
    {
        var data = Player.Instance.RuleChangesData;
        // Iterating backwards keeps the loop valid while Unequip removes each entry from the same
        // list.
        for (int i = data.ModifierData.Count - 1; i >= 0; --i)
        {
            var ruleChange = data.ModifierData[i].RuleChange;
            Unequip(ruleChange);
        }
    }
}
