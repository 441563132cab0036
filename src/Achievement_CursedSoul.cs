/*
 * Each time a modifier is added, unlocks if the player already holds at least m_targetCount
 * curses, which defaults to 7. Which modifier was added does not matter.
 */
using UnityEngine;

public class Achievement_CursedSoul : Achievement
{
    [SerializeField]
    private int m_targetCount = 7;

    public override void Load()
    {
        base.Load();
        Modifiers.OnAdd += OnModifierAdded;
    }

    public override void Unload()
    {
        Modifiers.OnAdd -= OnModifierAdded;
        base.Unload();
    }

    private void OnModifierAdded(ModifierCard a_card)
    {
        if (Player.Instance.ModifiersData.Curses.Count < m_targetCount)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
