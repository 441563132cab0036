/*
 * Turns a trigger-style combat applicant on at a trap's OnTrigger and off at OnCycleComplete,
 * logging each switch.
 */
using Fentera;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapCombatApplicantTriggerComponent : TrapComponentBase
    {
       

        private CombatApplicantTrigger CombatApplicant
        {
            get
            {
                return GetComponent<CombatApplicantTrigger>() ?? ObjectUtils.GetParent<CombatApplicantTrigger>(transform.parent);
            }
        }

        public override void OnTrigger()
        {
            var applicant = CombatApplicant;
            // The applicant is passed as the log's context object.
            Debug.Log("OnTrigger " + applicant, applicant);
            applicant.ApplyToTargets = true;
        }

        public override void OnCycleComplete()
        {
            var applicant = CombatApplicant;
            Debug.Log("OnCycleComplete " + applicant, applicant);
            applicant.ApplyToTargets = false;
        }
    }
}
