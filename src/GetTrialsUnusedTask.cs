/*
 * Writes the number of cards in the adventure deck builder's trials-mode card pool into a
 * blackboard int, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[System.Serializable]
[Category("Adventure")]
[Name("Get Trials Unused")]
public class GetTrialsUnusedTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_unusedTrialCount;

    public GetTrialsUnusedTask()
    {

    }

    protected override void OnExecute()
    {
        AdventureDeckBuilderModeTrials mode = UI3D.Instance.AdventureDeckBuilder.TrialsMode;

        m_unusedTrialCount.value = mode.CardPool.Count;

        EndAction();
    }
}
