/*
 * Holds the tuning for a counter move and acts as the container for its combat effects. Start
 * finds the owning PlayerController up the parent chain and a PlayerCombatAttack among the
 * children. Use stamps the time and hands this component to the controller's Combat object, which
 * reads the serialized frame windows, curves and ranges through the read-only properties. As an
 * ICombatEffectContainer it reports the Parry category, the Start stage and a hit that cannot be
 * blocked or intercepted, with source data drawn from the controller on each access.
 */
using System.Linq;
using UnityEngine;

public class PlayerCombatCounter : MonoBehaviour, ICombatEffectContainer
{
    [SerializeField]
    private CombatSource m_combatSource;
    [SerializeField]
    private Vector2 m_angle;
    [SerializeField]
    private string m_animation;
    [SerializeField]
    private string m_animationEnd;
    [SerializeField]
    private float m_idealSeparation = 1.5f;
    [SerializeField]
    private float m_hitRange = 2.5f;
    [SerializeField]
    private float m_hitAngle = 60.0f;
    [SerializeField]
    private PlayerCombatAttack m_riposteAttack;
    [SerializeField]
    private AnimationCurve m_lerpCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    [SerializeField]
    private AnimationCurve m_secondaryLerpCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    [SerializeField]
    private float m_secondaryMoveDistance;
    [SerializeField]
    private float m_secondaryMoveAngle;
    /// <summary>
    /// The turn, move and secondary move timings are each a start frame paired with a frame count,
    /// for example a turn that starts at frame 2 and lasts 3 frames.
    /// </summary>
    [SerializeField]
    private int m_turnStartFrame;
    [SerializeField]
    private int m_turnFrames = 3;
    [SerializeField]
    private int m_moveStartFrame;
    [SerializeField]
    private int m_moveFrames = 3;
    [SerializeField]
    private int m_secondaryMoveStartFrame;
    [SerializeField]
    private int m_secondaryMoveFrames = 3;
    [SerializeField]
    private string m_trailStart = "trail_start";
    [SerializeField]
    private string m_trailStop = "trail_stop";
    [SerializeField]
    private bool m_useShieldForTrail;
    [SerializeField]
    private bool m_pauseTarget = true;

    /// <summary>
    /// Controller and attack stay null until Start runs, so Use and the interface properties depend
    /// on Start having run first.
    /// </summary>
    private PlayerController m_controller;
    private PlayerCombatAttack m_attack;
    /// <summary>
    /// Zero until the first Use, after which it holds scaled game time (Time.time) rather than real
    /// time.
    /// </summary>
    private float m_lastTime;

    public CombatSource CombatSource   { get { return m_combatSource; } }
    public Vector2 Angle               { get { return m_angle; } }
    public string Animation            { get { return m_animation; } }
    public string AnimationEnd         { get { return m_animationEnd; } }
    public float IdealSeparation       { get { return m_idealSeparation; } }
    public float HitRange              { get { return m_hitRange; } }
    public float HitAngle              { get { return m_hitAngle; } }
    public PlayerCombatAttack RiposteAttack { get { return m_riposteAttack; } }
    public AnimationCurve LerpCurve    { get { return m_lerpCurve; } }
    public AnimationCurve SecondaryLerpCurve { get { return m_secondaryLerpCurve; } }
    public float SecondaryMoveDistance { get { return m_secondaryMoveDistance; } }
    public float SecondaryMoveAngle    { get { return m_secondaryMoveAngle; } }
    public int TurnStartFrame          { get { return m_turnStartFrame; } }
    public int TurnFrames              { get { return m_turnFrames; } }
    public int MoveStartFrame          { get { return m_moveStartFrame; } }
    public int MoveFrames              { get { return m_moveFrames; } }
    public int SecondaryMoveStartFrame { get { return m_secondaryMoveStartFrame; } }
    public int SecondaryMoveFrames     { get { return m_secondaryMoveFrames; } }
    public string TrailStart           { get { return m_trailStart; } }
    public string TrailStop            { get { return m_trailStop; } }
    public bool UseShieldForTrail      { get { return m_useShieldForTrail; } }
    public bool PauseTarget            { get { return m_pauseTarget; } }
    public PlayerCombatAttack Attack   { get { return m_attack; } }
    public float LastTime              { get { return m_lastTime; } }

    private void Start()
    {
        // The lookup begins at the parent transform, not at this object.
        m_controller = ObjectUtils.GetParent<PlayerController>(transform.parent);
        m_attack = ObjectUtils.GetChild<PlayerCombatAttack>(transform);
    }

    public void Use()
    {
        // The time is stored before notifying, so any code reached from OnCounterUsed already sees
        // this use in LastTime.
        m_lastTime = Time.time;
        m_controller.Combat.OnCounterUsed(this);
    }

    #region ICombatEffectContainer Interface

    /// <summary>
    /// GetComponent runs on every read, and Source is read again each time CombatSourceInfo is
    /// built.
    /// </summary>
    public Targetable Source                { get { return m_controller.GetComponent<Targetable>(); } }
    public Model Model                      { get { return m_controller.Model; } }
    public EffectSet EffectSet              { get { return m_controller.EffectSet; } }
    public CombatSourceInfo CombatSourceInfo   { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }
    public CombatCategory Category          { get { return CombatCategory.Parry; } }
    public CombatStage Stage                { get { return CombatStage.Start; } }
    public bool IsBlockable                 { get { return false; } }
    public bool IsInterceptable             { get { return false; } }
    public bool IgnoreBlock { get { return false; } }

    /// <summary>
    /// Filled on the first read only, so CombatEffect children added after that read are not
    /// included.
    /// </summary>
    private CombatEffect[] m_cachedCombatEffects;
    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
                m_cachedCombatEffects = transform.GetChildren<CombatEffect>().ToArray();
            return m_cachedCombatEffects;
        }
    }

    #endregion
}
