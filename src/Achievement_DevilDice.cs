/*
 * Unlocks when a completed dice roll shows at least m_targetCount sixes, which defaults to 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achievement_DevilDice : Achievement
{
    [SerializeField]
    private int m_targetCount = 3;

    public override void Load()
    {
        base.Load();
        DiceRollTask.OnCompleted += OnDiceCompleted;
    }

    public override void Unload()
    {
        DiceRollTask.OnCompleted -= OnDiceCompleted;
        base.Unload();
    }

    private void OnDiceCompleted(DiceRollTask a_task)
    {
        int sixes = 0;
        List<Die> activeDice = a_task.Roller.ActiveDice;
        for (int index = 0; index < activeDice.Count; ++index)
        {
            // A die counts when the side facing world up has the value 6.
            if (activeDice[index].GetSideValue(Vector3.up) == 6)
                ++sixes;
        }
        if (sixes < m_targetCount)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
