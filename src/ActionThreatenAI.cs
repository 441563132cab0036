/*
 * Holds a parry window open for the whole time this AI action runs, but only when the controller
 * is targeting the player, and never hits on its own. Begin opens the window, Complete closes it,
 * and m_parryOpen keeps the parry-node offset and melee effect balanced. The parry interface
 * reports a constant, always counterable window, and its counter callbacks do nothing.
 */
using Fentera;
using UnityEngine;
using System.Linq;

public class ActionThreatenAI : Action, ICombatEffectContainer, IActionParry
{
    [SerializeField]
    private CombatSource m_combatSource;
    [SerializeField]
    private Transform m_effects;
    [SerializeField]
    private float m_parryOffset;

    private bool m_wasBlockable;
    private bool m_parryOpen;
    private Targetable m_targetable;
    private AIController m_controller;
    private CombatEffect[] m_cachedCombatEffects;

    #region Instance

    [SerializeField]
    private bool m_isBlockable = true;
    [SerializeField]
    private bool m_isInterceptable = true;

    protected override void Start()
    {
        base.Start();

        m_controller = Actor.GetComponent<AIController>();
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The window opens as soon as the action begins, not on an animation event.
        OnParryWindowOpen();

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        return true;
    }

    public override void Complete()
    {
        OnParryWindowClose();
        base.Complete();
    }

    private void OnParryWindowOpen()
    {
        // Only works on the player
        if (m_controller.Target != Player.Instance.PlayerController.Targetable)
        {
            return;
        }

        m_parryOpen = true;
        // Blockability is taken when the window opens; IsBlockable is false while the controller's
        // IgnoreHits count is nonzero.
        m_wasBlockable = CombatUtils.IsBlockable(this);
        CombatUtils.StartMeleeEffect(EffectSet, Model, m_wasBlockable);

        // Move the anchor up so be slighlty aboe the enemy
        Model.FindAttachNode("parry").localPosition += new Vector3(0f, m_parryOffset, 0f);
    }

    private void OnParryWindowClose()
    {
        // The guard keeps the node offset from being subtracted when it was never added, as when
        // the target was not the player.
        if (!m_parryOpen)
        {
            return;
        }
        m_parryOpen = false;

        CombatUtils.StopMeleeEffect(EffectSet, Model, m_wasBlockable);

        // Move the transform back
        Model.FindAttachNode("parry").localPosition -= new Vector3(0f, m_parryOffset, 0f);
    }

    #endregion

    #region IActionParry

    public ICombatEffectContainer Container { get { return this; } }

    /// <summary>
    /// Reports a fixed parry time of 0 rather than the time the window opened.
    /// </summary>
    public float? ParryTime { get { return 0.0f; } }

    public bool CanCounter { get { return true; } }

    public bool CanBePaused { get { return true; } }

    public bool IsPushBack { get { return false; } }

    public void Counter(bool a_pause)
    {
    }

    public void CounterCancel()
    {
    }

    #endregion

    #region IActionAICombat

    public Targetable Source { get { return m_targetable; } }

    public Model Model { get { return m_controller.Model; } }

    public EffectSet EffectSet { get { return m_controller.EffectSet; } }

    public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }

    #endregion

    #region ICombatEffectContainer

    CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.LightMelee; } }

    CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Start; } }

    public bool IsBlockable { get { return m_isBlockable && m_controller.IgnoreHits == 0; } }

    public bool IsInterceptable { get { return m_isInterceptable; } }

    public bool IgnoreBlock { get { return false; } }

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                // Effects come from m_effects when set, otherwise from this transform's
                // CombatEffect children, and are cached after the first call.
                m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    #endregion
}
