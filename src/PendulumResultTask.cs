/*
 * Replaces the shown pendulum result by hiding the current one, showing m_result once it is
 * hidden, and then writing m_result into the running PendulumTask's result before ending.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Pendulum Result"), Category("Pendulum")]
public class PendulumResultTask : ActionTask
{
    [SerializeField, HideInInspector] public BBParameter<ChanceType> m_result;

    protected override void OnExecute()
    {
        HideResult();
    }

    private void HideResult()
    {
        Pendulum pendulum = CardTable.Instance.Pendulum;
        pendulum.HideResult(ShowResult);
    }

    private void ShowResult()
    {
        Pendulum pendulum = CardTable.Instance.Pendulum;
        pendulum.ShowResult(m_result.value, OnComplete);
    }

    private void OnComplete()
    {
        PendulumTask.RunningTask.Result = m_result.value;

        EndAction();
    }
}
