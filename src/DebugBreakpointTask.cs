/*
 * Ends at once when executed, passing through OnContinue, which only calls EndAction. The task
 * reports the 'task_break' icon name.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;
using System.Collections.Generic;

[Name("Debug Breakpoint")]
public class DebugBreakpointTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public string m_text;

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "task_break";
        }
    }

    protected override void OnExecute()
    {
        OnContinue();
    }

    private void OnContinue()
    {
        EndAction();
    }
}
