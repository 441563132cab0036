/*
 * Acts as the combat-effect container for a flurry charge hit, presenting it as LightMelee at the
 * Start stage, unblockable and uninterceptable. Start finds the owning PlayerController up the
 * parent chain, and the source, model and effect set are read from it on each access. It also
 * exposes the glory camera prefab it is configured with.
 */
using System.Linq;
using UnityEngine;

public class PlayerCombatFlurryCharge : MonoBehaviour, ICombatEffectContainer {

    [SerializeField]
    private CombatSource m_combatSource;
    [SerializeField]
    private GloryCamera m_gloryCameraPrefab;

	private PlayerController m_controller;
	private PlayerCombatTier m_tier;
	private float m_lastTime;
    private bool m_isBlockable;

    public GloryCamera GloryCameraPrefab { get { return m_gloryCameraPrefab; } }

    private void Start()
    {
        // The controller is null until Start runs, and every interface property that reads it
        // depends on this.
        m_controller = ObjectUtils.GetParent<PlayerController>(transform.parent);
    }

    #region ICombatEffectContainer Interface

	public Targetable Source				{ get { return m_controller.GetComponent<Targetable>(); } }
	public Model Model						{ get { return m_controller.Model; } }
	public EffectSet EffectSet				{ get { return m_controller.EffectSet; } }
	public CombatSourceInfo CombatSourceInfo	{ get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }
	public CombatCategory Category			{ get { return CombatCategory.LightMelee; } }
	public CombatStage Stage				{ get { return CombatStage.Start; } }
    public bool IsBlockable                 { get { return false; } }
    public bool IsInterceptable             { get { return false; } }
    public bool IgnoreBlock                 { get { return false; } }

    /// <summary>
    /// Built from CombatEffect children on the first read and reused after that, so children added
    /// later are ignored.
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
