/*
 * Base loadout state that keeps the UIBossLoadout passed to Init and has an empty, overridable
 * OnOpen.
 */
using UnityEngine;


public class UIBossLoadoutState : SimpleState
{
    UIBossLoadout m_loadout;


    public UIBossLoadout Loadout
    {
        get { return m_loadout; }
    }


    public void Init(UIBossLoadout a_loadout)
    {
        m_loadout = a_loadout;
    }


    public virtual void OnOpen()
    {
    }
}
