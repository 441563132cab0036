/*
 * Shared combat helpers: predicates over actions and chains of combat effects, a lookup of
 * per-source combat info, and start/stop pairs. Each start/stop pair raises named triggers on an
 * EffectSet. The melee and ranged pairs also show or hide a counterable or uncounterable input
 * hint. A melee stop needs the same a_blockable value as its start so that the hint and trigger
 * match.
 */
using Fentera;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CombatUtils
{
    /// <summary>
    /// True only when the action was interrupted, the action currently being evaluated is an AI
    /// combat action, and the actor's AI controller has PoliteCombat set.
    /// </summary>
    public static bool IsTransitioningToCombat( Fentera.Action a_action )
    {
        return a_action.Interrupted && Fentera.Action.EvaluatingAction is IActionAICombat && a_action.ActorAIController.PoliteCombat;
    }

    public static bool CanAffectProtection( CombatEffect a_container )
    {
        // Walks from a_container outward through each enclosing CombatEffect. Any buff, trigger or
        // proxy in the chain makes the result false. A chain with none of them, or a null
        // a_container, returns true.
        for ( var effect = a_container; effect != null; effect = effect.Container as CombatEffect )
        {
            if ( effect is CombatEffectBuff || effect is CombatEffectTrigger || effect is CombatEffectProxy )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Follows Container links until it reaches a container that is not a CombatEffect and returns
    /// that. a_container itself is returned when it is not a CombatEffect.
    /// </summary>
    public static ICombatEffectContainer GetTopContainer( ICombatEffectContainer a_container )
    {
        var effect = a_container as CombatEffect;
        if ( effect != null )
        {
            return GetTopContainer( effect.Container );
        }
        return a_container;
    }

    /// <summary>
    /// Returns null when the targetable has no Controller component.
    /// </summary>
    public static CombatSourceInfo GetCombatSourceInfo( Targetable a_targetable, CombatSource a_combatSource )
    {
        var controller = a_targetable.GetComponent< Controller >();
        if ( controller != null )
        {
            return controller.GetCombatSourceInfo( a_combatSource );
        }
        return null;
    }

    /// <summary>
    /// Removes shake effects lazily: the filter runs when the result is enumerated.
    /// </summary>
    public static IEnumerable< CombatEffect > FilterForNeutralTarget( IEnumerable< CombatEffect > a_effects )
    {
        return a_effects.Where( ( CombatEffect e ) => !( e is CombatEffectShake ) );
    }

    /// <summary>
    /// Starts the hint, then raises the trigger; StopMeleeEffect undoes both.
    /// </summary>
    public static void StartMeleeEffect( EffectSet a_effectSet, Model a_model, bool a_blockable = true )
    {
        InputHintsUI.StartIndicating( a_blockable ? InputHintsUI.HintType.Counterable : InputHintsUI.HintType.Uncounterable );

        a_effectSet.Trigger( a_blockable ? "melee_counterable_start" : "melee_uncounterable_start", a_model );
    }

    public static void StopMeleeEffect( EffectSet a_effectSet, Model a_model, bool a_blockable = true )
    {
        InputHintsUI.StopIndicating( a_blockable ? InputHintsUI.HintType.Counterable : InputHintsUI.HintType.Uncounterable );

        a_effectSet.Trigger( a_blockable ? "melee_counterable_stop" : "melee_uncounterable_stop", a_model );
    }

    public static void StartRangedEffect( EffectSet a_effectSet, Model a_model, bool a_blockable )
    {
        // A ranged attack shows as counterable only if it is blockable and the player has some
        // Reflect or Defend. For example, blockable with Reflect 0 and Defend 0 shows as
        // uncounterable.
        a_blockable = a_blockable && ( PlayerController.Instance.Combat.Reflect > 0 ||
                                       PlayerController.Instance.Combat.Defend > 0);

        InputHintsUI.StartIndicating( a_blockable ? InputHintsUI.HintType.Counterable : InputHintsUI.HintType.Uncounterable );

        a_effectSet.Trigger( a_blockable ? "ranged_counterable_start" : "ranged_uncounterable_start", a_model );
    }

    public static void StopRangedEffect( EffectSet a_effectSet, Model a_model, bool a_blockable )
    {
        a_blockable = a_blockable && ( PlayerController.Instance.Combat.Reflect > 0 ||
                                       PlayerController.Instance.Combat.Defend > 0);

        InputHintsUI.StopIndicating( a_blockable ? InputHintsUI.HintType.Counterable : InputHintsUI.HintType.Uncounterable );

        // Both stop triggers fire, so whichever start trigger ran is ended even if Reflect or
        // Defend changed since the start.
        a_effectSet.Trigger( "ranged_counterable_stop", a_model );
        a_effectSet.Trigger( "ranged_uncounterable_stop", a_model );
    }

    public static void StartRiposteIndicatorEffect( EffectSet a_effectSet, Model a_model )
    {
        a_effectSet.Trigger( "riposte_indicator_start", a_model );
    }

    public static void StopRiposteIndicatorEffect( EffectSet a_effectSet, Model a_model )
    {
        a_effectSet.Trigger( "riposte_indicator_stop", a_model );
    }

    public static void PlayRiposteHitEffect( EffectSet a_effectSet, Model a_model )
    {
        a_effectSet.Trigger( "riposte_hit", a_model );
    }

    /// <summary>
    /// An AI source with a non-zero ForceUnblockable overrides the container's own IsBlockable. A
    /// missing source, or a source without an AIController, leaves the answer to IsBlockable.
    /// </summary>
    public static bool IsBlockable( ICombatEffectContainer a_container )
    {
        var source = a_container.Source;
        if ( source != null )
        {
            var aiController = source.GetComponent<AIController>();
            if ( aiController != null )
            {
                if ( aiController.ForceUnblockable != 0 )
                {
                    return false;
                }
            }
        }

        return a_container.IsBlockable;
    }
}
