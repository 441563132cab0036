/*
 * Plays a self-targeted reanimation animation. When its "hit" animation event fires, it brings
 * back some of the necromancer's dead minions, chosen at random. The dead minions come from the
 * list exposed by the linked ActionNecromancerAI, and entries revived here are removed from that
 * shared list. The action finishes when the animation state exits, either by posting a custom
 * stimulus or by completing itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fentera.ABC
{
    public class ActionNecromancerReanimateAI : Action
    {
        [SerializeField]
        private string m_animation = "AbilitySelf";

        [SerializeField]
        private ActionNecromancerAI m_necromancerAction = null;

        [SerializeField]
        private IntRange m_reanimateAmount;
        
        private AIController m_controller = null;
        protected Targetable m_targetable = null;

        private AnimatorProxy Animator { get { return m_controller.Animator; } }

        protected override void Start()
        {
            base.Start();
            
            m_controller = Actor.GetComponent<AIController>();
            m_targetable = Actor.GetComponent<Targetable>();
        }

        public override bool Begin()
        {
            if(!base.Begin()) { return false; }

            AnimatorProxy animator = Animator;
            if(animator != null)
            {
                animator.Trigger(m_animation);
                animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

                // Handlers registered here are removed in Complete so a later run does not add a
                // second subscription.
                AnimatorEvents events = AnimatorEvents.Get(animator);
                events.OnAnimationEvent += OnAnimationEvent;
            }

            return true;
        }

        public override bool Process()
        {
            if(!base.Process()) { return false; }

            return true;
        }

        public override void Complete()
        {
            AnimatorProxy animator = Animator;
            if(animator != null)
            {
                animator.SetStateExitedDelegate(m_animation, null);
                animator.ResetTrigger(m_animation);

                AnimatorEvents events = AnimatorEvents.Get(animator);
                events.OnAnimationEvent -= OnAnimationEvent;
            }

            base.Complete();
        }

        private void OnAnimationExit(UnityEngine.AnimatorStateInfo? a_stateInfo)
        {
            // With PostStimulii set, the action posts a custom stimulus instead of completing
            // itself.
            if(PostStimulii)
            {
                PostCustomStimulus();
            }
            else
            {
                Complete();
            }
        }

        private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
        {
            // Events from other animator states are ignored, so only this ability's animation can
            // trigger a reanimation.
            if(!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent)) { return; }

            switch(a_animationEvent.stringParameter)
            {
                case "hit":
                OnHit();
                break;
            }
        }

        private void OnHit()
        {
            List<Destroyable> destroyedMinions = m_necromancerAction.DestroyedMinions;
            // Stops at whichever runs out first. With a Value of 3 and two dead minions, two are
            // revived and the loop ends when the list is empty.
            for(int k = m_reanimateAmount.Value; destroyedMinions.Count > 0 && k > 0; --k)
            {
                // Integer Random.Range excludes the upper bound, so the index stays within the
                // list.
                int index = Random.Range(0, destroyedMinions.Count);
                Destroyable minion = destroyedMinions[index];
                minion.Reanimate(0f);
                // Removal here edits the necromancer action's own list, since DestroyedMinions
                // returns it directly.
                destroyedMinions.Remove(minion);
            }
        }
    }
}
