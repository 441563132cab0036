/*
 * Mirrors BossBattleManager.CurrentState into the public State property, sampling it on Begin and
 * again on every Process tick while the action runs.
 */
using System;
using UnityEngine;

/** Track the boss battle state during the fight.
  */
public class ActionDealerKallasBossFight : Fentera.Action {
    /// State.
    private BossBattleManager.State m_state = BossBattleManager.State.Invalid;
    /// Property.
    public BossBattleManager.State State { get { return m_state; } }
    /// Boss battle manager.
    private BossBattleManager m_bossBattle;
    /// Next stage percent.
    private float m_nextStagePercent;

    #region Implementation

    public override bool Begin() {
        if (!base.Begin())
            return false;

        m_bossBattle = BossBattleManager.Instance;

        // Sampled in Begin so State is already valid before the first Process tick; until then it
        // reads Invalid.
        SetState(m_bossBattle.CurrentState);

        return true;
    }
    public override bool Process() {
        if (!base.Process())
            return false;

        SetState(m_bossBattle.CurrentState);

        return true;
    }
    public override void Complete() {
        // Only the manager reference is dropped; State keeps the last sampled value for readers.
        m_bossBattle = null;
        base.Complete();
    }
    private void SetState(BossBattleManager.State a_state) {
        if (m_state == a_state)
            return;
        m_state = a_state;
    }

    #endregion // Implementation
}
