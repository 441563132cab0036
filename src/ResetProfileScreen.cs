/*
 * Settings page whose reset button restarts the game and whose cancel button goes back through the
 * SettingsScreen cancel handler. The base Awake runs before the buttons are wired.
 */
using UnityEngine;

public class ResetProfileScreen : SettingsScreen
{
    [SerializeField]
    UISelectable m_resetSelectable;

    [SerializeField]
    UISelectable m_cancelSelectable;

    protected override void Awake()
    {
        base.Awake();

        m_resetSelectable.SelectAction = s => OnReset(); ;
        m_cancelSelectable.SelectAction = s => OnCancel(); ;
    }

    void OnReset()
    {
        Game.Instance.Restart();
    }

    void OnCancel()
    {
        OnControlCancel();
    }
}
