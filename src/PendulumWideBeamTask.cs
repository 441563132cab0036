/*
 * Adds one to or takes one from the static Pendulum.WiderBeam counter and ends at once; pairing
 * Add and Remove tasks keeps it balanced, and an unknown mode throws.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;

[Name("Wide Beam"), Category("Pendulum")]
public class PendulumWideBeamTask : ActionTask
{
    [SerializeField, HideInInspector] public Mode m_mode = Mode.Add;

    public enum Mode
    {
        Add,
        Remove,
    }

    protected override void OnExecute()
    {
        switch (m_mode)
        {
            case Mode.Add: Pendulum.WiderBeam++; break;
            case Mode.Remove: Pendulum.WiderBeam--; break;
            default: throw new NotSupportedException();
        }

        EndAction();
    }
}
