/*
 * Passes collider enter and exit events on to lists of Triggerable objects, filtered by team. Each
 * event first plays an enter or exit effect with no conditions. It then finds a Targetable through
 * the collider's Destroyable and rejects players or enemies when those are switched off. An
 * accepted event can snap the target onto this object, then plays the trigger effect, triggers one
 * list, disables the other and may play an animation. Enter and exit keep separate one-shot flags,
 * and animations have their own one-shot setting.
 */
namespace Fentera.Traps
{
    using UnityEngine;

    public class TrapTrigger : MonoBehaviour
    {

        /// <summary>
        /// Moves the accepted target's transform to this object's position before any list is
        /// triggered.
        /// </summary>
        [SerializeField] private bool m_snapTargetsOnTrigger = false;

        [Header("General Settings")]
        [SerializeField] private bool m_triggeredByPlayer = true;
        [SerializeField] private bool m_triggeredByEnemies = true;

        /// <summary>
        /// Set only after an event passes every filter, so rejected colliders do not use up a
        /// one-shot trigger.
        /// </summary>
        private bool m_hasTriggeredEnter = false;
        private bool m_hasTriggeredExit = false;

        [Header("On Enter")]
        [SerializeField] private Triggerable[] m_onEnterTrigger = null;
        [SerializeField] private Triggerable[] m_onEnterDisable = null;

        [Header("On Exit")]
        [SerializeField] private Triggerable[] m_onExitTrigger = null;
        [SerializeField] private Triggerable[] m_onExitDisable = null;

        [SerializeField] private Animation m_onEnterAnimation = null;
        [SerializeField] private Animation m_onExitAnimation = null;

        /// <summary>
        /// Enter and exit are counted separately: after one accepted enter, later enters are
        /// ignored, but one exit can still fire.
        /// </summary>
        [SerializeField] private bool m_oneShot = true;

        private bool m_enterAnimationPlayed = false;
        private bool m_exitAnimationPlayed = false;

        [Header("Animations")]
        [SerializeField] private bool m_oneShotAnimations = true;

        [Header("Effects")]
        [SerializeField] private string m_onTriggerEffect = "trigger";
        [SerializeField] private string m_onEnterEffect = "enter";
        [SerializeField] private string m_onExitEffect = "exit";

        private Model Model { get { return this.GetModel(); } }

        private EffectSet EffectSet { get { return this.GetEffectSet(); } }



        private void OnTriggerEnter(Collider other)
        {
            // Always play enter effect here, regardless of whether or not we're actually configured to trigger.
            if (string.IsNullOrEmpty(m_onEnterEffect) == false && this.EffectSet)
            {
                this.EffectSet.Trigger(this.m_onEnterEffect, this.Model, null, EffectController.EffectChannel.None);
            }

            // This check comes after the enter effect, so a one-shot trigger that has already
            // fired still plays that effect.
            if (m_oneShot && m_hasTriggeredEnter)
            {
                return;
            }

            // A collider with no Destroyable, or whose Destroyable has no Targetable, ends here
            // without triggering anything.
            Destroyable destroyable = other.transform.GetParent<Destroyable>();
            if (destroyable == null)
            {
                return;
            }

            Targetable targetable = destroyable.GetComponent<Targetable>();
            if (targetable == null)
            {
                return;
            }

            // Targets on any team other than Player or Enemy always pass this filter.
            if (m_triggeredByPlayer == false && targetable.Team == TeamType.Player
                || m_triggeredByEnemies == false && targetable.Team == TeamType.Enemy)
            {
                return;
            }

            if (m_snapTargetsOnTrigger)
            {
                // Only the position is moved; rotation is left unchanged.
                targetable.transform.position = transform.position;
            }

            if (string.IsNullOrEmpty(m_onTriggerEffect) == false && this.EffectSet)
            {
                this.EffectSet.Trigger(this.m_onTriggerEffect, this.Model, null, EffectController.EffectChannel.None);
            }

            m_hasTriggeredEnter = true;
            // Triggers run before disables, so a Triggerable in both lists is triggered and then
            // disabled.
            Triggerable.TriggerTriggers(m_onEnterTrigger);
            Triggerable.DisableTriggers(m_onEnterDisable);


            if (m_onEnterAnimation)
            {
                if (m_oneShotAnimations == false || (m_oneShotAnimations && m_enterAnimationPlayed == false))
                {
                    Debug.Log("Playing Enter Animation");

                    m_onEnterAnimation.Play();
                    m_enterAnimationPlayed = true;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Always play exit effect here, regardless of whether or not we're actually configured to trigger.
            if (string.IsNullOrEmpty(m_onExitEffect) == false && this.EffectSet)
            {
                this.EffectSet.Trigger(this.m_onExitEffect, this.Model, null, EffectController.EffectChannel.None);
            }

            // Mirrors OnTriggerEnter, but with its own one-shot flag, list pair and animation. The
            // trigger effect is the same one enter uses.
            if (m_oneShot && m_hasTriggeredExit)
            {
                return;
            }

            Destroyable destroyable = other.transform.GetParent<Destroyable>();
            if (destroyable == null)
            {
                return;
            }

            Targetable targetable = destroyable.GetComponent<Targetable>();
            if (targetable == null)
            {
                return;
            }

            if (m_triggeredByPlayer == false && targetable.Team == TeamType.Player
                || m_triggeredByEnemies == false && targetable.Team == TeamType.Enemy)
            {
                return;
            }

            if (m_snapTargetsOnTrigger)
            {
                targetable.transform.position = transform.position;
            }

            if (string.IsNullOrEmpty(m_onTriggerEffect) == false && this.EffectSet)
            {
                this.EffectSet.Trigger(this.m_onTriggerEffect, this.Model, null, EffectController.EffectChannel.None);
            }

            m_hasTriggeredExit = true;
            Triggerable.TriggerTriggers(m_onExitTrigger);
            Triggerable.DisableTriggers(m_onExitDisable);


            if (m_onExitAnimation)
            {
                if (m_oneShotAnimations == false || (m_oneShotAnimations && m_exitAnimationPlayed == false))
                {
                    Debug.Log("Playing Exit Animation");

                    m_onExitAnimation.Play();
                    m_exitAnimationPlayed = true;
                }
            }
        }
    }
}
