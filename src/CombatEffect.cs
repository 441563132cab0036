/*
 * Runs a container's list of combat effects against a target and can later undo them. The public
 * static Apply first lets the target's Controller ignore or redirect the hit and decides blocking.
 * It then walks the container's effects in order, rolling each one's chance and recursing into
 * effect groups, and returns an int bitmask with a bit for each effect position it applied. Revert
 * walks the same list with that mask and calls Revert on each marked effect. Effect position is a
 * running counter shared through the recursion, so Apply and Revert must see the same effect tree
 * for the bits to line up.
 */
using System;
using UnityEngine;

public abstract class CombatEffect : MonoBehaviour
{
    public delegate void ModifyChanceDelegate(Targetable a_target, ref float a_chance);

    public struct ApplyContext
    {
        public CombatTarget Target;
        public Transform Origin;
        public bool Blocked;
        public bool BlockBreaker;
        public bool HitWasBlockBreaker;
    }
    protected struct RevertContext
    {
        public CombatTarget Target;
    }

    #region Editor
    [SerializeField] private float m_chance = 1f;
    [SerializeField] private bool m_applyWhenBlocked = false;
    #endregion
    /// <summary>
    /// Global gate: while false, Apply returns at once and the returned mask stays 0. Revert does
    /// not check it.
    /// </summary>
    public static bool CanProcess;

    private UnityEngine.Profiling.CustomSampler m_sampler = null;
    /// <summary>
    /// Set by the static Apply just before each effect is tested, so Source and subclasses read the
    /// container that is currently applying them.
    /// </summary>
    private ICombatEffectContainer m_container;
    private ModifyChanceDelegate m_modifyChance;

    public ICombatEffectContainer Container { get { return m_container; } set { m_container = value; } }
    public Targetable Source { get { return Container.Source; } }
    public ModifyChanceDelegate ModifyChance { get { return m_modifyChance; } set { m_modifyChance = value; } }
    public bool ApplyWhenBlocked { get { return m_applyWhenBlocked; } }
    protected virtual bool ForceApplyWhenBlocked { get { return false; } }

    /// <summary>
    /// Created on first use, named after the concrete type, and wrapped around each leaf Apply and
    /// Revert call for profiling.
    /// </summary>
    private UnityEngine.Profiling.CustomSampler Sampler
    {
        get
        {
            if (m_sampler == null)
            {
                m_sampler = UnityEngine.Profiling.CustomSampler.Create(GetType().Name);
            }
            return m_sampler;
        }
    }

    /// <summary>
    /// Returns the mask to keep for Revert: bit n is set when the n-th effect, counted depth-first
    /// through groups, passed its checks.
    /// </summary>
    public static int Apply(ICombatEffectContainer a_container, CombatTarget a_target, Transform a_origin)
    {
        int effectMask = 0, effectCount = 0;
        Apply(a_container, a_target, a_origin, ref effectMask, ref effectCount);
        return effectMask;
    }
    /// <summary>
    /// Pass the mask returned by Apply for the same container; the counter restarts at 0 so the
    /// positions match.
    /// </summary>
    public static void Revert(ICombatEffectContainer a_container, CombatTarget a_target, int a_effectMask)
    {
        int effectCount = 0;
        Revert(a_container, a_target, a_effectMask, ref effectCount);
    }

    /// <summary>
    /// Leaf effects override these; the base does nothing, so an effect without a Revert override
    /// is left in place on revert.
    /// </summary>
    protected virtual void Apply(ApplyContext a_context)
    {
        
    }
    protected virtual void Revert(RevertContext a_context)
    {
        
    }

    #region Implementation
    private static void Apply(ICombatEffectContainer a_container, CombatTarget a_target, Transform a_origin, ref int a_effectMask, ref int a_effectCount)
    {
        if (!CanProcess)
        {
            return;
        }

        // With no Targetable or no Controller, the Ignore, Intercept and block steps are skipped
        // and the hit is unblocked.
        Controller controller = a_target.Targetable == null ? null : a_target.Targetable.GetComponent<Controller>();

        CombatTarget target = a_target;
        bool blocked = false, blockBreaker = false, blockable = true;

        // Intercept
        if (controller != null)
        {
            // Ignore drops the whole hit: no effect runs and the mask is unchanged.
            if (controller.Ignore(a_container, a_target.Targetable))
            {
                return;
            }

            if (a_container.IsInterceptable)
            {
                // Intercept may return a different Targetable, which then receives the effects; a
                // null result cancels the hit.
                Targetable intercept = controller.Intercept(a_container, a_target.Targetable);
                if (intercept != a_target.Targetable)
                {
                    if (intercept == null)
                    {
                        return;
                    }
                    else
                    {
                        target = new CombatTarget(intercept);
                    }
                }
            }

            // Blocking
            bool isBlocking = controller.Blocking;
            // Starts true whenever the target is blocking and is cleared only inside the block
            // branch below, so it stays true when the container ignores blocks or when the hit was
            // redirected.
            blockBreaker = isBlocking;
            blockable = CombatUtils.IsBlockable(a_container);
            if (!a_container.IgnoreBlock)
            {
                if (controller.ForceBlock > 0 || (isBlocking && blockable))
                {
                    // Blocking only applies when the hit was not redirected to another target.
                    if (a_target.Targetable == target.Targetable)
                    {
                        blockBreaker = false;
                        if (controller.ForceBlock > 0)
                        {
                            blocked = true;
                        }
                        else
                        {
                            // Break-in chance starts at 0 and is adjusted by the attacker's
                            // ModifyBlockBreakOut, then the defender's ModifyBlockBreakIn. At 0
                            // the hit is always blocked; with a chance of 0.3, a roll of 0.5
                            // blocks and a roll of 0.2 breaks through.
                            float breakInChance = 0f;
                            Controller sourceController = a_container.Source.GetComponent<Controller>();
                            if (sourceController != null)
                            {
                                if (sourceController.ModifyBlockBreakOut != null)
                                {
                                    sourceController.ModifyBlockBreakOut(a_container, a_target.Targetable, ref breakInChance);
                                }
                            }
                            if (controller.ModifyBlockBreakIn != null)
                            {
                                controller.ModifyBlockBreakIn(a_container, a_target.Targetable, ref breakInChance);
                            }

                            if (breakInChance == 0f || UnityEngine.Random.value > breakInChance)
                            {
                                blocked = true;
                            }
                            else
                            {
                                blockBreaker = true;
                            }
                        }
                    }
                }
            }
        }

        // HitWasBlockBreaker is true for unblockable, non-Parry containers. Because blockable
        // defaults to true, it is false whenever the target has no Controller.
        ApplyContext applyContext = new ApplyContext()
        {
            Target = target,
            Origin = a_origin,
            Blocked = blocked,
            BlockBreaker = blockBreaker,
            HitWasBlockBreaker = !blockable && a_container.Category != CombatCategory.Parry
        };

        // Effect
        CombatEffect[] combatEffects = a_container.CombatEffects;
        for (int i = 0; i < combatEffects.Length; ++i)
        {
            CombatEffect effect = combatEffects[i];
            // Effects are shared components, so Container is reassigned on every pass before
            // TestChance and Apply read it.
            effect.Container = a_container;

            // Chance
            if (!effect.TestChance(a_target))
            {
                // Every skipped effect still advances the counter so that later effects keep their
                // bit positions for Revert.
                ++a_effectCount;
                continue;
            }

            // While blocked, only effects that opt in or force themselves through still run.
            if(blocked && !effect.m_applyWhenBlocked && !effect.ForceApplyWhenBlocked)
            {
                ++a_effectCount;
                continue;
            }

            CombatEffectGroup combatEffectGroup = effect as CombatEffectGroup;
            if (combatEffectGroup != null && !combatEffectGroup.CheckFilters(a_target.Targetable))
            {
                ++a_effectCount;
                continue;
            }

            a_effectMask |= 1 << a_effectCount;
            if (combatEffectGroup == null)
            {
                UnityEngine.Profiling.CustomSampler sampler = effect.Sampler;
                sampler.Begin();
                effect.Apply(applyContext);
                sampler.End();
            }
            else
            {
                // The group's own bit is set above. The nested call numbers its children from this
                // same counter value and repeats the Ignore, Intercept and block steps with the
                // group as container and the original target.
                Apply(combatEffectGroup, a_target, applyContext.Origin, ref a_effectMask, ref a_effectCount);
            }
            ++a_effectCount;
        }
    }
    /// <summary>
    /// Works on the given target as it is, with no CanProcess, Ignore, Intercept or block checks.
    /// </summary>
    private static void Revert(ICombatEffectContainer a_container, CombatTarget a_target, int a_effectMask, ref int a_effectCount)
    {
        RevertContext revertContext = new RevertContext()
        {
            Target = a_target
        };

        CombatEffect[] combatEffects = a_container.CombatEffects;
        for (int i = 0; i < combatEffects.Length; ++i)
        {
            CombatEffect effect = combatEffects[i];

            // Mirrors Apply's counter steps: a marked group recurses and consumes its children's
            // positions, while an unmarked effect or group advances by one, as Apply does when a
            // group fails its checks.
            if ((a_effectMask & (1 << a_effectCount)) != 0)
            {
                CombatEffectGroup combatEffectGroup = effect as CombatEffectGroup;
                if (combatEffectGroup == null)
                {
                    UnityEngine.Profiling.CustomSampler sampler = effect.Sampler;
                    sampler.Begin();
                    effect.Revert(revertContext);
                    sampler.End();
                }
                else
                {
                    Revert(combatEffectGroup, revertContext.Target, a_effectMask, ref a_effectCount);
                }
            }
            ++a_effectCount;
        }
    }

    /// <summary>
    /// A chance at or above 1 passes without rolling. Otherwise it passes when the roll is below
    /// it, so 0.25 passes about a quarter of the time and 0 never passes. ModifyChance can first
    /// adjust the value for the original, not intercepted, target.
    /// </summary>
    private bool TestChance(CombatTarget a_target)
    {
        float chance = m_chance;
        if (m_modifyChance != null)
        {
            m_modifyChance(a_target.Targetable, ref chance);
        }

        return chance >= 1f || chance > UnityEngine.Random.value;
    }
    #endregion
}
