/*
 * Unlocks when a destroyed object carries an AI whose Ref asset GUID matches m_ai.
 */
using UnityEngine;

public class Achievement_DefeatActorInCombat : Achievement
{
    [SerializeField]
    private AIRefLink m_ai;

    public override void Load()
    {
        base.Load();
        Destroyable.OnDestroyableDestroyed += OnDestroyableDestroyed;
    }

    public override void Unload()
    {
        Destroyable.OnDestroyableDestroyed -= OnDestroyableDestroyed;
        base.Unload();
    }

    private void OnDestroyableDestroyed(
      Destroyable a_destroyable,
      ICombatEffectContainer a_container)
    {
        AI ai = a_destroyable.GetComponent<AI>();
        // An object without an AI, or with an AI lacking a Ref, is ignored.
        if (!((Object)ai != (Object)null) || !((Object)ai.Ref != (Object)null) || !(ai.Ref.AssetGuid == m_ai.AssetGuid))
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
