using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The read-only view of anything that delivers combat effects. PlayerCombatAttack is one
/// implementation.
/// </summary>
public interface ICombatEffectContainer
{
    /// <summary>
    /// Gets the origin.
    /// </summary>
    Targetable Source { get; }

    /// <summary>
    /// Gets the model.
    /// </summary>
    Model Model { get; }

    /// <summary>
    /// Gets the effect set.
    /// </summary>
    EffectSet EffectSet { get; }

    /// <summary>
    /// Gets the source info.
    /// </summary>
    CombatSourceInfo CombatSourceInfo { get; }

    /// <summary>
    /// The combat category.
    /// </summary>
    CombatCategory Category { get; }

    /// <summary>
    /// Gets the combat stage.
    /// </summary>
    CombatStage Stage { get; }

    /// <summary>
    /// Gets whether the attack can be blocked.
    /// </summary>
    bool IsBlockable { get; }

    /// <summary>
    /// Gets whether the attack can be intercepted i.e. combos are broken.
    /// </summary>
    bool IsInterceptable { get; }

    /// <summary>
    /// Gets whether the attack ignores blocks (e.g. environmental damage).
    /// </summary>
    bool IgnoreBlock { get; }

    /// <summary>
    /// Gets the combat effects.
    /// </summary>
    CombatEffect[] CombatEffects { get; }
}

/// <summary>
/// One attack in the combat hierarchy. Start finds its controller and tier from the parents.
/// Tierless attacks take range, angle and slide values from PlayerCombat.
/// </summary>
public class PlayerCombatAttack : MonoBehaviour, ICombatEffectContainer
{
    [Serializable]
    public class AnimationParameter
    {
        public string name;
        public float value = 0.0f;
    }

    /// <summary>
    /// Delegate for attacks.
    /// </summary>
    public delegate void AttackDelegate(PlayerCombatAttack a_attack);

    /// <summary>
    /// Delegate for attacks.
    /// </summary>
    public delegate void AttackTargetDelegate(PlayerCombatAttack a_attack, Targetable a_target);

    [SerializeField]
    private CombatSource m_combatSource;

    /// <summary>
    /// An empty array allows a transition to any attack, as does an empty m_tierTransitionTo.
    /// </summary>
    [SerializeField]
    private PlayerCombatAttack[] m_canTransitionTo;

    [SerializeField]
    private PlayerCombatAttack[] m_tierTransitionTo;

    [SerializeField]
    private string m_animation = null;

    [SerializeField]
    private float m_distance = 1.0f;

    [SerializeField]
    private float m_idealSeparation = 1.5f;

    [SerializeField]
    private float m_slideSeparation = 1.0f;

    [SerializeField]
    private float m_animMoveDistance = 0.0f;

    [SerializeField]
    private float m_hitRange = 2.5f;

    [SerializeField]
    private float m_hitAngle = 60.0f;

    /// <summary>
    /// Values of 0 or below mean no override, and the tier or default value is used.
    /// </summary>
    [SerializeField]
    private float m_overrideTargetRange = 0.0f;

    [SerializeField]
    private float m_overrideTargetAngle = 0.0f;

    [SerializeField]
    private AnimationCurve m_lerpCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    [SerializeField]
    private int m_turnStartFrame = 0;

    [SerializeField]
    private int m_turnFrames = 6;

    [SerializeField]
    private int m_moveStartFrame = 4;

    [SerializeField]
    private int m_moveFrames = 6;

    [SerializeField]
    private string m_trailStart = "trail_start";

    [SerializeField]
    private string m_trailStop = "trail_stop";

    [SerializeField]
    private string m_effectHitEvent = string.Empty;

    [SerializeField]
    private bool m_buildsCombo = true;

    [SerializeField]
    private bool m_useShieldForTrail;

    [SerializeField]
    private bool m_useMoveAsSlide;

    [SerializeField]
    private GloryCamera m_gloryCameraPrefab;

    [SerializeField]
    private bool m_specialInput = false;

    [SerializeField]
    private float m_specialInputTargetRange = 4.0f;

    [SerializeField]
    private float m_specialInputTargetAngle = 60.0f;

    [SerializeField]
    private bool m_multiHit = false;

    [SerializeField]
    private bool m_skipOutAnimation = false;

    [SerializeField]
    private bool m_blockable = true;

    /// <summary>
    /// Null until Start runs. Source, Model, EffectSet and the tierless Range, Angle and slide
    /// getters all read it.
    /// </summary>
    private Controller m_controller;
    private PlayerCombatTier m_tier;
    private AttackDelegate m_onUse;
    private AttackTargetDelegate m_onHit;
    private float m_lastTime;

    private bool m_isBlockable = false;
    private CombatEffect[] m_cachedCombatEffects;

    /// <summary>
    /// Gets the controller.
    /// </summary>
    public Controller Controller
    {
        get { return m_controller; }
    }

    /// <summary>
    /// Gets the delegate for using this attack.
    /// </summary>
    public AttackDelegate OnUse
    {
        get { return m_onUse; }
        set { m_onUse = value; }
    }

    /// <summary>
    /// Gets the delegate for hitting a target with this attack.
    /// </summary>
    public AttackTargetDelegate OnHit
    {
        get { return m_onHit; }
        set { m_onHit = value; }
    }

    /// <summary>
    /// The player animation.
    /// </summary>
    public string Animation
    {
        get { return m_animation; }
    }

    /// <summary>
    /// The player animation.
    /// </summary>
    public string OutAnimation
    {
        // Example: "Slash" gives "Slash_Out". A null animation gives "_Out".
        get { return m_skipOutAnimation ? null : (m_animation + "_Out"); }
    }

    /// <summary>
    /// The range to attack a target.
    /// </summary>
    public float Range
    {
        get
        {
            // Precedence is the override, then the tier, then the PlayerCombat default. The
            // tierless path requires the controller to be a PlayerController.
            if (m_overrideTargetRange > 0.0f)
            {
                return m_overrideTargetRange;
            }

            return m_tier == null ?
                (m_controller as PlayerController).Combat.GetDefaultAttackRange(this) :
                m_tier.Range;
        }
    }

    /// <summary>
    /// The angle to attack a target.
    /// </summary>
    public float Angle
    {
        get
        {
            if (m_overrideTargetAngle > 0.0f)
            {
                return m_overrideTargetAngle;
            }

            return m_tier == null ?
                (m_controller as PlayerController).Combat.GetDefaultAttackAngle(this) :
                m_tier.Angle;
        }
    }

    /// <summary>
    /// The time to slide to the target.
    /// </summary>
    public float SlideTime
    {
        get
        {
            return m_tier == null ?
                (m_controller as PlayerController).Combat.GetDefaultSlideTime(this) :
                m_tier.SlideTime;
        }
    }

    /// <summary>
    /// The lerp curve between sliding.
    /// </summary>
    public AnimationCurve SlideCurve
    {
        get
        {
            return m_tier == null ?
                (m_controller as PlayerController).Combat.GetDefaultSlideCurve(this) :
                m_tier.SlideCurve;
        }
    }

    /// <summary>
    /// The distance to use the attack from the target.
    /// </summary>
    public float Distance
    {
        get { return m_distance; }
    }

    /// <summary>
    /// The distance to keep to aim at a target.
    /// </summary>
    public float IdealSeparation
    {
        get { return m_idealSeparation; }
    }

    /// <summary>
    /// The separation to use for sliding.
    /// </summary>
    public float SlideSeparation
    {
        get { return m_slideSeparation; }
    }

    /// <summary>
    /// Gets the distance to move while the animation is playing.
    /// </summary>
    public float AnimMoveDistance
    {
        get { return m_animMoveDistance; }
    }

    /// <summary>
    /// The distance to hit a target.
    /// </summary>
    public float HitRange
    {
        get { return m_hitRange; }
    }

    /// <summary>
    /// The angle to hit a target.
    /// </summary>
    public float HitAngle
    {
        get { return m_hitAngle; }
    }

    /// <summary>
    /// The lerp curve between moving from the origin to the target.
    /// </summary>
    public AnimationCurve LerpCurve
    {
        get { return m_lerpCurve; }
    }

    /// <summary>
    /// The first frame to turn on.
    /// </summary>
    public int TurnStartFrame
    {
        get { return m_turnStartFrame; }
    }

    /// <summary>
    /// How many frames to perform turning.
    /// </summary>
    public int TurnFrames
    {
        get { return m_turnFrames; }
    }

    /// <summary>
    /// The first frame to move.
    /// </summary>
    public int MoveStartFrame
    {
        get { return m_moveStartFrame; }
    }

    /// <summary>
    /// How many frames to perform moving.
    /// </summary>
    public int MoveFrames
    {
        get { return m_moveFrames; }
    }

    /// <summary>
    /// The start of the trail toggle.
    /// </summary>
    public string TrailStart
    {
        get { return m_trailStart; }
    }

    /// <summary>
    /// The end of the trail toggle.
    /// </summary>
    public string TrailStop
    {
        get { return m_trailStop; }
    }

    /// <summary>
    /// Gets the effect hit event.
    /// </summary>
    public string EffectHitEvent
    {
        get { return m_effectHitEvent; }
    }

    /// <summary>
    /// True, if the attack should use the shield trail.
    /// </summary>
    public bool UseShieldForTrail
    {
        get { return m_useShieldForTrail; }
    }

    /// <summary>
    /// Gets whether to use the move frames as a slide to the target.
    /// </summary>
    public bool UseMoveAsSlide
    {
        get { return m_useMoveAsSlide; }
    }

    /// <summary>
    /// Gets the tier.
    /// </summary>
    public PlayerCombatTier Tier
    {
        get { return m_tier; }
    }

    /// <summary>
    /// Gets the last time the attack was used.
    /// </summary>
    public float LastTime
    {
        get { return m_lastTime; }
    }

    /// <summary>
    /// Gets the glory camera prefab.
    /// </summary>
    public GloryCamera GloryCameraPrefab
    {
        get { return m_gloryCameraPrefab; }
    }

    /// <summary>
    /// Gets whether to use special input to aim at targets that aren't inputted.
    /// </summary>
    public bool SpecialInput
    {
        get { return m_specialInput; }
    }

    /// <summary>
    /// Gets the target range to use for special input.
    /// </summary>
    public float SpecialInputTargetRange
    {
        get { return m_specialInputTargetRange; }
    }

    /// <summary>
    /// Gets the target angle to use for special input.
    /// </summary>
    public float SpecialInputTargetAngle
    {
        get { return m_specialInputTargetAngle; }
    }

    /// <summary>
    /// Gets whether an attack has multiple hits.
    /// </summary>
    public bool MultiHit
    {
        get { return m_multiHit; }
    }

    /// <summary>
    /// Gets whether this attack is valid.
    /// </summary>
    public bool IsValid
    {
        get
        {
            // Secondary-source attacks need a shield equipped. All other sources are always valid.
            return m_combatSource != CombatSource.Secondary || PlayerController.Instance.Inventory.Shield != null;
        }
    }

    /// <summary>
    /// Start attack.
    /// </summary>
    private void Start()
    {
        // Lookup begins at the parent transform. A null tier marks the attack as tierless, which
        // OnAttackUsed treats as a finisher or charged attack.
        m_controller = ObjectUtils.GetParent<Controller>(transform.parent);
        m_tier = ObjectUtils.GetParent<PlayerCombatTier>(transform.parent);
    }

    /// <summary>
    /// Use the attack.
    /// </summary>
    public void Use()
    {
        // Stamped before notifying PlayerCombat and listeners, so they see the new LastTime.
        m_lastTime = Time.time;

        PlayerController player = m_controller as PlayerController;
        if (player != null)
        {
            // Non-player controllers skip combo and chain bookkeeping.
            player.Combat.OnAttackUsed(this);
        }

        if (m_onUse != null)
        {
            m_onUse(this);
        }
    }

    /// <summary>
    /// Hit a target with this attack.
    /// </summary>
    /// <param name="a_target">The target hit.</param>
    /// <param name="a_firstAttack">True, if the first attack.</param>
    public void Hit(Targetable a_target, bool a_firstAttack = true)
    {
        // Only combo-building attacks count. Every hit raises the hit counter, but only the first
        // hit raises the attack counter, so a multi-hit attack advances the tier once.
        if (m_buildsCombo)
        {
            PlayerController player = m_controller as PlayerController;
            if (player != null)
            {
                // Goes through the setter, so it fires the hit counter event and restarts the AI
                // rapid-attack delay.
                ++player.Combat.AttackHitCounter;

                if (a_firstAttack)
                {
                    ++player.Combat.AttackCounter;
                }
            }
        }

        if (m_onHit != null)
        {
            m_onHit(this, a_target);
        }
    }

    /// <summary>
    /// True, if this attack has transitions.
    /// </summary>
    public bool HasTransitions
    {
        get { return m_canTransitionTo.Length > 0; }
    }

    /// <summary>
    /// Check whether a given attack is can be transitioned after this one.
    /// </summary>
    /// <param name="a_attack">The next attack.</param>
    /// <returns>True, if a valid transition, false if not.</returns>
    public bool CanTransitionTo(PlayerCombatAttack a_attack)
    {
        return m_canTransitionTo.Length == 0 || m_canTransitionTo.Contains(a_attack);
    }

    /// <summary>
    /// Check whether a given attack is can be transitioned after this one for the given tier.
    /// </summary>
    /// <param name="a_attack">The next attack.</param>
    /// <returns>True, if a valid transition, false if not.</returns>
    public bool CanTierTransitionTo(PlayerCombatAttack a_attack)
    {
        return m_tierTransitionTo.Length == 0 || m_tierTransitionTo.Contains(a_attack);
    }

    public Targetable Source
    {
        // Looked up on the controller on every access.
        get { return m_controller.GetComponent<Targetable>(); }
    }

    public Model Model
    {
        get { return m_controller.Model; }
    }

    public EffectSet EffectSet
    {
        get { return m_controller.EffectSet; }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get { return CombatUtils.GetCombatSourceInfo(this.Source, m_combatSource); }
    }

    public CombatCategory Category
    {
        // Every player attack reports itself as light melee.
        get { return CombatCategory.LightMelee; }
    }

    public CombatStage Stage
    {
        get { return m_tier != null ? m_tier.CombatStage : CombatStage.Start; }
    }

    public bool IsBlockable
    {
        get { return m_blockable; }
    }

    public bool IsInterceptable
    {
        // Mirrors m_blockable, so an unblockable attack is also never interceptable.
        get { return m_blockable; }
    }

    public bool IgnoreBlock
    {
        get { return false; }
    }

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                // Collected once on first access. Effect children added afterwards are not picked
                // up.
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();
            }

            return m_cachedCombatEffects;
        }
    }
}
