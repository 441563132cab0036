/*
 * Runs a one-shot bear trap that moves through loaded, activating, then closed or misfired. A
 * qualifying target entering while loaded calls Trigger, which plays the trigger clip and, after
 * m_activationTime seconds, calls Activate. Activate plays the close clip and swaps the open
 * collider for the closed one. It then calls Hit if the combat applicant holds targets, or Miss
 * otherwise. A miss hands the trap to physics, whose collisions play impact effects. The clips run
 * on a PlayableGraph that is destroyed on disable, destroy or quit.
 */
using Fentera;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace Fentera.Traps
{
    public class BearTrap : MonoBehaviour
    {
        [SerializeField] private Rigidbody m_rigidBody = null;
        [Header("General Settings")]
        [SerializeField, Range(0f, 10f)]
        private float m_activationTime = 1f;        
        [SerializeField]
        private Animator m_animator = null;
        [SerializeField]
        private AnimationClip m_closeAnimationClip = null;
        [SerializeField]
        private AnimationClip m_triggerAnimationClip = null;
        [SerializeField]
        private TeamType m_targetTeam = TeamType.All;
        [SerializeField]
        private Collider m_openCollider = null;
        [SerializeField]
        private Collider m_closedCollider = null;
        [SerializeField, Range(0f, 100f)]
        private float m_misfireForceMin = 2f;
        [SerializeField, Range(0f, 100f)]
        private float m_misfireForceMax = 6f;
        [SerializeField, Range(0f, 150f)]
        private float m_misfireTorqueMax = 80f;
        [SerializeField]
        private float m_hideAfterActivate = 0f;

        [Header("Effects")]
        [SerializeField]
        private string m_onActivateEffect = "activate";
        [SerializeField]
        private string m_onTriggerEffect = "trigger";
        [SerializeField]
        private string m_onHitEffect = "hit";        
        [SerializeField]
        private string m_onMissEffect = "miss";        
        [SerializeField]
        private string m_onPhysicsImpactHardEffect = "physics_impact_hard";        
        [SerializeField]
        private string m_onPhysicsImpactSoftEffect = "physics_impact_soft";

        private BearTrapState m_state;
        private bool m_applied;

        private PlayableGraph m_playableGraph;

        private Model Model
        {
            get
            {
                return this.GetModel();
            }
        }

        private EffectSet EffectSet
        {
            get
            {
                return this.GetEffectSet();
            }
        }
        private CombatApplicantTrigger CombatApplicant
        {
            get
            {
                return GetComponent<CombatApplicantTrigger>() ?? ObjectUtils.GetParent<CombatApplicantTrigger>(transform.parent);
            }
        }

        private void Awake()
        {
            // Kinematic keeps the trap fixed until a misfire releases it to physics.
            if (m_rigidBody)
            {
                m_rigidBody.isKinematic = true;
            }
            // A stopped graph exists from the start, so the IsValid checks in Activate and
            // teardown have something to test before any clip plays.
            m_playableGraph = PlayableGraph.Create();
            m_playableGraph.Stop(); 
            // Only the open collider detects targets at first, and Activate swaps them when the
            // jaws shut.
            m_closedCollider.enabled = false;
        }

        void OnDestroy()
        {
            // Every teardown path checks IsValid first, so reaching several of them in turn does
            // not destroy the graph twice.
            if (m_playableGraph.IsValid())
            {
                m_playableGraph.Stop();
                m_playableGraph.Destroy();
            }
        }

        void OnDisable()
        {
            if (m_playableGraph.IsValid())
            {
                m_playableGraph.Stop();
                m_playableGraph.Destroy();
            }
        }


        void OnApplicationQuit()
        {
            if (m_playableGraph.IsValid())
            {
                m_playableGraph.Stop();
                m_playableGraph.Destroy();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            //ignore when we are not loaded
            if (m_state != BearTrapState.loaded)
            {
                return;
            }

            Destroyable parentDestroyable = ObjectUtils.GetParent<Destroyable>(other.transform);
            if (parentDestroyable == null)
            {
                return;
            }
            Targetable parentTargetable = parentDestroyable.GetComponent<Targetable>();

            if (parentTargetable == null)
            {
                return;
            }

            // Teams are compared as bit masks: the trap fires when the target shares any set bit
            // with m_targetTeam.
            if ((parentTargetable.Team & m_targetTeam) == 0)
            {
                return;
            }

            Trigger();
        }

     
        private void Trigger()
        {
            m_state = BearTrapState.activating;

            if (!String.IsNullOrEmpty(m_onTriggerEffect)  && EffectSet)
            {
                EffectSet.Trigger(m_onTriggerEffect, Model);
            }


            // PlayClip returns a new graph through out, replacing the stored one.
            AnimationPlayableUtilities.PlayClip(m_animator, m_triggerAnimationClip, out m_playableGraph);
            StartCoroutine(WaitForactivation());
        }

        IEnumerator WaitForactivation()
        {
            // The jaws shut m_activationTime seconds after the trigger (1 second by default).
            yield return new WaitForSeconds(m_activationTime);
            Activate();
        }

        private void Activate()
        {

            if (!String.IsNullOrEmpty(m_onActivateEffect) && EffectSet)
            {
                EffectSet.Trigger(m_onActivateEffect, Model);
            }

            // The trigger clip's graph is torn down before the close clip builds its own.
            if (m_playableGraph.IsValid())
            {
                m_playableGraph.Stop();
                m_playableGraph.Destroy();
            }

            AnimationPlayableUtilities.PlayClip(m_animator, m_closeAnimationClip, out m_playableGraph);            
            m_openCollider.enabled = false;
            m_closedCollider.enabled = true;

            // Hit or miss depends on whether the combat applicant holds any targets when the jaws
            // close, not on which object tripped the trap.
            if (CombatApplicant.Targets.Count > 0)
            {
                Hit();
            }
            else
            {
                Miss();
            }

            // A value of 0 or less keeps the trap visible; a positive value deactivates the whole
            // object after that many seconds.
            if (m_hideAfterActivate > 0f)
            {
                Invoke("HideTrap", m_hideAfterActivate);
            }

        }

        void HideTrap()
        {
            this.gameObject.SetActive(false);
        }

        private void Hit()
        {
            m_state = BearTrapState.closed;

            if (!string.IsNullOrEmpty(m_onHitEffect) && EffectSet)
            { 
                EffectSet.Trigger(m_onHitEffect, Model);
            }

            ApplyCombatApplicant();
        }

        private void Miss()
        {
            m_state = BearTrapState.misfired;

            if (!string.IsNullOrEmpty(m_onMissEffect) && EffectSet)
            {
                EffectSet.Trigger(m_onMissEffect, Model);
            }

            if (m_rigidBody)
            {
                m_rigidBody.isKinematic = false;
                // A misfire throws the trap upward with an impulse between min and max (2 to 6 by
                // default). It also adds a random torque of up to plus or minus m_misfireTorqueMax
                // on each axis.
                m_rigidBody.AddForce(Vector3.up * UnityEngine.Random.Range(m_misfireForceMin, m_misfireForceMax), ForceMode.Impulse);
                m_rigidBody.AddTorque(new Vector3(UnityEngine.Random.Range(-m_misfireTorqueMax, m_misfireTorqueMax), UnityEngine.Random.Range(-m_misfireTorqueMax, m_misfireTorqueMax), UnityEngine.Random.Range(-m_misfireTorqueMax, m_misfireTorqueMax)));
            }
        }

        private void ApplyCombatApplicant()
        {
            // Guards against applying the combat applicant more than once.
            if (m_applied)
                return;       

            m_applied = true;
         
            // ApplyToTargets is raised and lowered within this one call, so the applicant's
            // enabled behaviour happens once and does not stay on for later entries.
            this.CombatApplicant.ApplyToTargets = true;
            this.CombatApplicant.ApplyToTargets = false;
        }

        private void OnCollisionEnter(Collision collision)
        {
            float relativeVelocity = collision.relativeVelocity.magnitude;

            // Impact speed picks the effect: above 3.5 plays the hard effect, above 0.2 up to 3.5
            // plays the soft one, and 0.2 or less plays nothing. For example, 2.0 plays the soft
            // effect.
            if (relativeVelocity > 3.5f)
            {
                if (!string.IsNullOrEmpty(m_onPhysicsImpactHardEffect) && EffectSet)
                {
                    EffectSet.Trigger(m_onPhysicsImpactHardEffect, Model);
                }
            }
            else if (relativeVelocity > 0.2f)
            {
                if (!string.IsNullOrEmpty(m_onPhysicsImpactSoftEffect) && EffectSet)
                {
                    EffectSet.Trigger(m_onPhysicsImpactSoftEffect, Model);
                }
            }
        }

        /// <summary>
        /// loaded is the enum's default, so a new trap starts armed; nothing here returns a trap to
        /// loaded.
        /// </summary>
        private enum BearTrapState
        {
            loaded,
            activating,
            closed,
            misfired
        }
    }
}
