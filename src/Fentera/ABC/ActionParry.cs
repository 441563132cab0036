
/*
 * Handles a successful parry. Begin takes the attacker from the hit stimulus that started the
 * action and applies this container's combat effects to that attacker. It then plays parry
 * feedback on the defender and a "parried" effect on the attacker. For a player with a shield, the
 * shield's effect set and model carry the parry feedback, and the defender's own set is triggered
 * as well. With IgnoreAnimation the action completes within Begin and reports false.
 */
namespace Fentera.ABC
{
    using UnityEngine;

    public class ActionParry : ActionHit, IActionTarget, ICombatEffectContainer
    {
        [SerializeField]
        private bool m_ignoreParryEffects = false;

        private Targetable m_target = null;

        /// <summary>
        /// Looked up with GetComponent on every access rather than cached.
        /// </summary>
        private Controller Controller { get { return Actor.GetComponent<Controller>(); } }
        private Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }

        public override bool Begin()
        {
            if(!base.Begin()) { return false; }

            // Reads the actor's active stimulus as a hit; the attacker is the Source of that hit's
            // effect.
            StimulusHit stimulus = Actor.ActiveStimulus as StimulusHit;
            m_target = stimulus.Effect.Source;

            CombatEffect.Apply(this, new CombatTarget(m_target), Actor.transform);

            EffectSet set = EffectSet;
            Model model = Model;

            PlayerController player = Controller as PlayerController;
            if(player != null)
            {
                Shield shield = player.Inventory.Shield;
                if(shield != null)
                {
                    set = shield.EffectSet;
                    model = shield.Model;
                }
            }

            // Unless parry effects are ignored, an effect whose id is "parry" followed by the
            // attacker's ParryEffectSuffix fires first when that suffix is non-empty. The generic
            // "parry" effect always fires.
            if(!m_ignoreParryEffects)
            {
                CombatSourceInfo sourceInfo = stimulus.Effect.Container.CombatSourceInfo;
                if(sourceInfo != null && !string.IsNullOrEmpty(sourceInfo.ParryEffectSuffix))
                {
                    string effectId = "parry" + sourceInfo.ParryEffectSuffix;
                    set.Trigger(effectId, model);
                }

                set.Trigger("parry", model);
                // The sets differ only when a shield replaced the set, so the defender's own set
                // also gets "parry" without firing it twice otherwise.
                if(set != EffectSet) { EffectSet.Trigger("parry", Model); }
            }

            Controller sourceController = stimulus.Effect.Container.Source.GetComponent<Controller>();
            if(sourceController != null)
            {
                EffectSet sourcePlaySet = sourceController.EffectSet;
                Model sourceModel = sourceController.Model;
                sourcePlaySet.Trigger("parried", sourceModel);
            }

            if(IgnoreAnimation)
            {
                // Complete runs before returning false, so callers see the action already
                // finished.
                Complete();
                return false;
            }

            return true;
        }

        public Targetable Target { get { return m_target; } }

        //- Effect Container -//
        public override Targetable Source { get { return Targetable; } }

        public override Model Model { get { return Controller.Model; } }

        public override EffectSet EffectSet { get { return Controller.EffectSet; } }

        public override CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }

        CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Parry; } }

        CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Melee; } }

        //- Combat Effect -//
        public override bool IsBlockable { get { return false; } }

        public override bool IsInterceptable { get { return false; } }

        public override bool IgnoreBlock { get { return false; } }
    }
}
