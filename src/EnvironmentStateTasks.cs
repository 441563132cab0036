/*
 * Holds two NodeCanvas action tasks that each set an environment state and finish in the same
 * call. One queues the caravan's next environment through CaravanEnvironmentStateManager; the
 * other writes the running challenge's EnvironmentStateType. Both read their value from a
 * blackboard parameter when executed.
 */
using Fentera.EnvironmentalStates;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Picks the caravan's next environment from the given states (CaravanEnvironmentStateManager.SetPendingState).
[Category("Environment")]
[Name("Set Caravan Environment")]
public class SetCaravanEnvironmentTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<EnvironmentStateCaravanType> m_caravanEnvironment = new BBParameter<EnvironmentStateCaravanType>();

    protected override string info
    {
        // This is the label shown on the node in the graph editor; it is built from the parameter
        // itself, not its current value.
        get { return "Set Caravan Environment to " + m_caravanEnvironment; }
    }

    protected override void OnExecute()
    {
        CaravanEnvironmentStateManager.SetPendingState(m_caravanEnvironment.value);
        // The task ends in the same frame it starts; EndAction() with no argument reports success.
        EndAction();
    }
}

// Sets the environment state of the challenge being played.
[Category("Environment")]
[Name("Set Challenge Environment State")]
public class SetChallengeEnvironmentStateTypeTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<EnvironmentStateType> m_environmentStateType = new BBParameter<EnvironmentStateType>();

    protected override string info
    {
        get { return "Set Challenge Environment to " + m_environmentStateType; }
    }

    protected override void OnExecute()
    {
        // Challenge.Instance must already exist when this node runs.
        Challenge.Instance.EnvironmentStateType = m_environmentStateType.value;
        EndAction();
    }
}
