/*
 * Stores the challenge stats count of killed enemy AI of the chosen creature type in a blackboard
 * int; the summary names that type.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Challenge Stats")]
[Name("Get Enemy AI Killed Count")]
public class GetEnemyAIKilledChallengeStat : ActionTask
{
    #region Fields

    [SerializeField, HideInInspector]
    public BBParameter<CreatureType> m_creatureType;
    [SerializeField, HideInInspector]
    public BBParameter<int> m_target;

    #endregion
	
	#region Properties

	protected override string info
	{
		get { return "Get number of " + m_creatureType + " killed this challenge"; }
	}

    #endregion

    protected override void OnExecute()
    {     
        // The result overwrites the target on every run.
        m_target.value = ChallengeStats.Instance.GetEnemyAIOfTypeKilledCount((CreatureType)m_creatureType.value);
        EndAction();
    }
}
