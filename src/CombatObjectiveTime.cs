/*
 * Ties the objective to the encounter's duration: when it elapses, the objective either completes
 * with success or fails, depending on m_mode. OnInit presets the success variable to the opposite
 * outcome and subscribes to the duration event. The handler unsubscribes itself, so it acts once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Time")]
public class CombatObjectiveTime : CombatObjective
{
    public enum CompleteMode
    {
        SuccessOnElapsed,
        FailureOnElapsed,
    }

    #region Inspector
    [SerializeField]
    public CompleteMode m_mode;
    #endregion

    public override string Summary
    {
        get
        {
            switch(m_mode)
            {
                case CompleteMode.SuccessOnElapsed:
                    return "Survive for duration";
                case CompleteMode.FailureOnElapsed:
                    return "Complete before duration";
            }

            return string.Empty;
        }
    }

    public override string SuccessVarName
    {
        get
        {
            return "Time Objective Success";
        }
    }

    protected override void OnInit(System.Action a_callback)
    {
        //Make sure that we don't complete before the timer completes.
        SuccessVar.value = !GetSuccess(m_mode);

        // The subscription is made on m_combatEncounter, and the handler removes itself from the
        // encounter passed to it.
        m_combatEncounter.OnDurationElapsedEvent += OnDurationElapsed;

        if (null != a_callback)
        {
            a_callback.Invoke();
        }
    }

    private void OnDurationElapsed(CombatEncounter a_combatEncounter)
    {
        a_combatEncounter.OnDurationElapsedEvent -= OnDurationElapsed;

        CombatEncounter.CompleteContext context = new CombatEncounter.CompleteContext
        {
            Success = GetSuccess(m_mode)
        };

        // With FailureOnElapsed, GetSuccess is false, so the objective fails with Success false;
        // with SuccessOnElapsed it completes.
        if (context.Success)
        {
            Complete(context);
        }
        else
        {
            Fail(context);
        }
    }

    /// <summary>
    /// Any mode outside the two listed cases counts as failure.
    /// </summary>
    private bool GetSuccess(CompleteMode a_mode)
    {
        switch(a_mode)
        {
            case CompleteMode.SuccessOnElapsed:
                return true;
            case CompleteMode.FailureOnElapsed:
                return false;
        }

        return false;
    }
}
