/*
 * Prone variant that leaves the nav mesh active and locks the controller in a long prone state at
 * Begin. Its disabled conditions always hold, and IsProne always reports false.
 */
using UnityEngine;

public class ActionProneForever : ActionDisabled, IActionProne
{
    protected override string StartEffect
    {
        get
        {
            return "prone_start";
        }
    }

    protected override string StopEffect
    {
        get
        {
            return "prone_stop";
        }
    }

    protected override bool DisableNavMesh
    {
        get
        {
            return false;
        }
    }

    public bool IsProne
    {
        get
        {
            return false;
        }
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // Locked prone starting at time 0 with a duration of 100; CheckDisabledConditions below
        // keeps the state from lifting on its own.
        Controller.Prone = new Disabled
        {
            Time = 0.0f,
            Duration = 100.0f,
            Locked = true,
        };

        return true;
    }

    protected override bool CheckDisabledConditions()
    {
        return true; // Prone forever!
    }
}
