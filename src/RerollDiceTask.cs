/*
 * Sets the lock mark on every active die in the running dice roll whose upward side shows one of
 * the listed values.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Reroll Dice")]
[Category("Dice")]
public class RerollDiceTask : ActionTask {
    [SerializeField, HideInInspector]
    public List<int> m_sides = new List<int>();

    protected override void OnExecute() {
        DiceRollTask task = DiceRollTask.RunningTask;
        foreach (Die die in task.Roller.ActiveDice) {
            // The side facing world up counts as the rolled value.
            if (m_sides.Contains(die.GetSideValue(Vector3.up))) {
                die.MarkLocked = true;
            }
        }

        EndAction();
    }
}
