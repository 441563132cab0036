/*
 * Drives a trap's phases in an endless loop once the combat manager exists. It also sets a static
 * flag that a level contains traps.
 */
using Fentera;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Trap : MonoBehaviour
{
    [SerializeField]
    private TrapPhase[] m_trapPhases = null;

    public static bool LevelHasTraps = false;
    private IEnumerator Start()
    {
        LevelHasTraps = true;
        yield return null;
        while(CombatManager.Instance == null)
        {
            yield return null;
        }        

        while (true)
        {
            foreach(var trapPhase in m_trapPhases)
            {
                // Each phase runs to completion before the next starts.
                yield return StartCoroutine(trapPhase.ProcessPhase());
            }
            // Yields a frame per loop, so an empty phase list does not spin forever within one
            // frame.
            yield return null;
        }
    }    
}
