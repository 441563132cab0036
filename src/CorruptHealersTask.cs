/*
 * Takes gold from the player: the Diff of the agent's float stat modification, divided by
 * m_healing and rounded up, is subtracted, never going below zero, and the action ends in the gold
 * setter's callback.
 */
using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Corrupt Healers")]
[Category("Bespoke")]
public class CorruptHealersTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_healing;

    protected override void OnExecute()
    {
        // Stays null when the owner system is not an IStatModSource.
        var source = default(IStatModSource);

        if (ownerSystem is IStatModSource)
        {
            source = (ownerSystem as IStatModSource).StatModSource;
        }

        var stat = agent.Component as StatModification<float>;
        int cost = Mathf.CeilToInt(stat.Diff / this.m_healing.value);

        PlayerGoldStat gold = Player.Instance.Gold;
        var amount = Mathf.Max(0, gold.Get() - cost);

        gold.Set(amount, (Agent _agent) => this.EndAction(), source);
    }
}
