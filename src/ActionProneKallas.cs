/*
 * Same behaviour as ActionProne, except that the nav mesh stays enabled while prone. Non-player
 * actors have their prone duration rescaled by the combat manager's modifier on every Process
 * before completing, and IsProne reports IsCompleting.
 */
using UnityEngine;

public class ActionProneKallas : ActionDisabled, IActionProne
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
            return IsCompleting;
        }
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        if (!IsCompleting && Targetable.Team != TeamType.Player)
        {
            Controller controller = Controller;

            // Reads Value, so Prone must already be set while this runs.
            Disabled prone = controller.Prone.Value;
            float nextFrameProne = CombatManager.Instance.GetProneModifier(prone.Time);
            // Any modifier other than 1 rescales the duration again on every Process; for example,
            // 3s with 2.0 becomes 6s, then 12s.
            if (nextFrameProne != 1.0f)
            {
                controller.Prone = new Disabled
                {
                    Time = prone.Time,
                    Duration = prone.Duration * nextFrameProne,
                    Locked = prone.Locked,
                };
            }
        }

        return true;
    }
}
