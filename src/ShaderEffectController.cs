/*
 * Animates a float parameter on every material that uses a chosen shader across a hierarchy of
 * renderers, with one ShaderEffect per parameter. On Awake the controller gathers its own and its
 * descendants' renderers and sorts each renderer's materials into per-shader lists. It then hands
 * itself to each effect as owner and initialises it, and Update advances every effect by the frame
 * time. ApplyIncreaseDelta feeds a counter that turns effects toward their end or start value.
 * When a transition starts or finishes, each effect swaps shader keywords, triggers named effects
 * and adjusts a shared per-renderer visibility count that enables or disables the renderer.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShaderEffect
{
    [SerializeField] Shader m_targetShader;
    [SerializeField] string m_shaderParameter;
    [SerializeField] bool m_applyEndTimeOnStart;
    /// <summary>
    /// Maps normalised transition time (0 at the start, 1 at the end) to the value written to the
    /// shader parameter; the default runs from 1 down to 0.
    /// </summary>
    [SerializeField] AnimationCurve m_shaderValueOverTimeCurve = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 0.0f);
    [SerializeField] float m_increaseTransitionDuration;
    [SerializeField] float m_decreaseTransitionDuration;
    [SerializeField] string m_onIncreaseShaderKeyword;
    [SerializeField] string m_onDecreaseShaderKeyword;
    [SerializeField] string m_onIncreaseTimeEffect;
    [SerializeField] string m_onDecreaseTimeEffect;
    /// <summary>
    /// Visibility contributions added to each affected renderer when a transition comes to rest at
    /// the start (min) or end (max) time, and taken away again when it leaves that end.
    /// </summary>
    [SerializeField] public int m_rendererVisibleAtMinTime;
    [SerializeField] public int m_rendererVisibleAtMaxTime;

    const float MIN_NORMALISED_TIME = 0.0f;
    const float MAX_NORMALISED_TIME = 1.0f;

    /// <summary>
    /// Position in the transition, kept within 0..1.
    /// </summary>
    float m_normalisedTransitionTime;
    /// <summary>
    /// State at the end of the previous update. It starts as None, the enum default, and comparing
    /// it with the current state is how a transition starting, reversing or finishing is detected.
    /// </summary>
    TransitionState m_prevUpdateTransitionState;
    TransitionState m_currTransitionState;
    /// <summary>
    /// Index into the owner's shader list and into each RendererInfo's material lists. It stays -1
    /// when the target shader is not in that list, which turns every material write, keyword
    /// change, effect trigger and visibility change into a no-op.
    /// </summary>
    int m_shaderIndex = -1;

    public IShaderEffectOwner Owner { get; set; }
    public Controller Controller { get; set; }
    public Model Model { get; set; }
    /// <summary>
    /// Count of outstanding increase requests; while it is above zero the effect heads toward the
    /// end value.
    /// </summary>
    public int ApplyIncrease { get; private set; }
    protected int ShaderIndex { get { return m_shaderIndex; } }
    protected TransitionState PreviousUpdateTransitionState { get { return m_prevUpdateTransitionState; } }
    protected TransitionState CurrentTransitionState { get { return m_currTransitionState; } }

    /// <summary>
    /// Requires Owner to be set and its renderer material lists filled, since the closing update
    /// writes to those materials.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < Owner.TargetShaders.Count; ++i)
        {
            // Matches by reference, and the first matching entry wins.
            if (ReferenceEquals(m_targetShader, Owner.TargetShaders[i]))
            {
                m_shaderIndex = i;
                break;
            }
        }

        // Starts resting at the start time. When m_applyEndTimeOnStart is set, it starts at the
        // end time with one increase already counted.
        ApplyIncrease = 0;
        m_normalisedTransitionTime = MIN_NORMALISED_TIME;
        m_currTransitionState = TransitionState.Decreasing;
        if (m_applyEndTimeOnStart)
        {
            ApplyIncrease = 1;
            m_normalisedTransitionTime = MAX_NORMALISED_TIME;
            m_currTransitionState = TransitionState.Increasing;
        }

        // A zero-time update writes the curve value for the starting time and, because the time
        // already sits at a bound, ends the transition at once. The previous state is still None,
        // so no keyword, trigger or visibility change happens on this first call.
        UpdateShaderValueTransition(0.0f);
    }

    /// <summary>
    /// Moves the time toward 1 while increasing, or toward 0 while decreasing, by delta divided by
    /// the matching duration. It writes the curve value to every targeted material and drops to
    /// None once the bound is reached. Example: 0.25 s with a 0.5 s increase duration moves the
    /// time from 0.2 to 0.7.
    /// </summary>
    public virtual void UpdateShaderValueTransition(float a_deltaTime)
    {
        if (m_currTransitionState != TransitionState.None)
        {
            float time = a_deltaTime;
            float duration = m_increaseTransitionDuration;
            if (m_currTransitionState == TransitionState.Decreasing)
            {
                time = -a_deltaTime;
                duration = m_decreaseTransitionDuration;
            }

            // A zero or negative duration jumps straight to the bound in the current direction.
            m_normalisedTransitionTime = (duration > 0.0f) ? Mathf.Clamp01(m_normalisedTransitionTime + (time / duration)) : ((m_currTransitionState == TransitionState.Increasing) ? MAX_NORMALISED_TIME : MIN_NORMALISED_TIME);
            float shaderValue = m_shaderValueOverTimeCurve.Evaluate(m_normalisedTransitionTime);
            if (m_shaderIndex >= 0)
            {
                foreach (RendererInfo ri in Owner.TargetRenderers)
                {
                    foreach (Material m in ri.TargetedMaterialsByShader[m_shaderIndex])
                    {
                        m.SetFloat(m_shaderParameter, shaderValue);
                    }
                }
            }

            // Exact comparison holds because Clamp01 and the zero-duration branch return exactly 0
            // or 1 at the bounds.
            if (m_currTransitionState == TransitionState.Increasing)
            {
                if (m_normalisedTransitionTime == MAX_NORMALISED_TIME)
                {
                    m_currTransitionState = TransitionState.None;
                }
            }
            else
            {
                if (m_normalisedTransitionTime == MIN_NORMALISED_TIME)
                {
                    m_currTransitionState = TransitionState.None;
                }
            }
        }

        if (m_shaderIndex >= 0 && m_currTransitionState != m_prevUpdateTransitionState)
        {
            // Effects are triggered only when both Controller and Model are set. On finishing, the
            // state is None, so the decrease effect name is used.
            EffectSet effectSet = (Controller != null && Model != null) ? Controller.EffectSet : null;
            if (!ReferenceEquals(effectSet, null))
            {
                string timeEffect = (CurrentTransitionState == TransitionState.Increasing) ? m_onIncreaseTimeEffect : m_onDecreaseTimeEffect;
                effectSet.Trigger(timeEffect, Model, null);
            }

            int visibilityDelta = 0;
            // Leaving a moving state turns its keyword off. Leaving rest instead takes away the
            // contribution of the end it rested at: the start when it now increases, the end when
            // it now decreases.
            if (m_prevUpdateTransitionState != TransitionState.None)
            {
                string shaderKeyword = (m_prevUpdateTransitionState == TransitionState.Increasing) ? m_onIncreaseShaderKeyword : m_onDecreaseShaderKeyword;
                foreach (RendererInfo ri in Owner.TargetRenderers)
                {
                    foreach (Material m in ri.TargetedMaterialsByShader[m_shaderIndex])
                    {
                        m.DisableKeyword(shaderKeyword);
                    }
                }
            }
            else
            {
                if (m_currTransitionState == TransitionState.Increasing)
                {
                    visibilityDelta -= m_rendererVisibleAtMinTime;
                }
                else
                {
                    visibilityDelta -= m_rendererVisibleAtMaxTime;
                }
            }

            // Entering a moving state turns its keyword on, and coming to rest adds the
            // contribution of the end it reached. Example: with visible-at-min 0 and
            // visible-at-max -1, increasing from rest subtracts 0. Reaching the end adds -1,
            // taking the count from 0 to -1 and disabling the renderer. Decreasing back subtracts
            // -1 and re-enables it. A direct reversal changes only keywords.
            if (m_currTransitionState != TransitionState.None)
            {
                string shaderKeyword = (m_currTransitionState == TransitionState.Increasing) ? m_onIncreaseShaderKeyword : m_onDecreaseShaderKeyword;
                foreach (RendererInfo ri in Owner.TargetRenderers)
                {
                    foreach (Material m in ri.TargetedMaterialsByShader[m_shaderIndex])
                    {
                        m.EnableKeyword(shaderKeyword);
                    }
                }
            }
            else
            {
                if (m_prevUpdateTransitionState == TransitionState.Increasing)
                {
                    visibilityDelta += m_rendererVisibleAtMaxTime;
                }
                else
                {
                    visibilityDelta += m_rendererVisibleAtMinTime;
                }
            }

            if (visibilityDelta != 0)
            {
                foreach (RendererInfo ri in Owner.TargetRenderers)
                {
                    // Only renderers holding at least one material with the target shader are
                    // counted.
                    if (ri.TargetedMaterialsByShader[m_shaderIndex].size > 0)
                    {
                        ri.Visible += visibilityDelta;
                    }
                }
            }
        }

        m_prevUpdateTransitionState = m_currTransitionState;
    }

    /// <summary>
    /// Changes direction only when the count crosses between zero-or-below and above zero: 0 to 1
    /// starts increasing, 2 to 1 does nothing, and 1 to 0 starts decreasing. A count that has gone
    /// negative needs that many extra increases before it turns again.
    /// </summary>
    public void ApplyIncreaseDelta(int a_delta)
    {
        int prev = ApplyIncrease;
        ApplyIncrease += a_delta;
        if ((prev > 0) != (ApplyIncrease > 0))
        {
            m_currTransitionState = (ApplyIncrease <= 0) ? TransitionState.Decreasing : TransitionState.Increasing;
        }
    }

    /// <summary>
    /// Per-renderer data shared by all effects of one owner: material lists indexed by target
    /// shader, plus the summed visibility count.
    /// </summary>
    public class RendererInfo
    {
        public RendererInfo(Renderer a_renderer, int a_targetShaderCount)
        {
            Renderer = a_renderer;
            m_targetedMaterialsByShader = new BetterList<Material>[a_targetShaderCount];
            for (int i = 0; i < m_targetedMaterialsByShader.Length; ++i)
            {
                m_targetedMaterialsByShader[i] = new BetterList<Material>();
            }
        }

        public Renderer Renderer { get; set; }
        public BetterList<Material>[] TargetedMaterialsByShader { get { return m_targetedMaterialsByShader; } set { m_targetedMaterialsByShader = value; } }
        /// <summary>
        /// Sum of visibility contributions. Renderer.enabled is written only when the value crosses
        /// between negative and non-negative, and it is set true for zero or above; a change from 2
        /// to 1 leaves the renderer untouched.
        /// </summary>
        public int Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible != value)
                {
                    int prev = m_visible;
                    m_visible = value;
                    if ((prev < 0) != (m_visible < 0))
                    {
                        Renderer.enabled = m_visible >= 0;
                    }
                }
            }
        }

        BetterList<Material>[] m_targetedMaterialsByShader;
        int m_visible;
    }

    protected enum TransitionState
    {
        None,
        Decreasing,
        Increasing
    }
}

public class ShaderEffectController : MonoBehaviour, IShaderEffectOwner
{
    [SerializeField] List<Shader> m_targetableShaders = new List<Shader>();
    [SerializeField] List<ShaderEffect> m_shaderEffects = new List<ShaderEffect>();
    List<ShaderEffect.RendererInfo> m_rendererInfo = new List<ShaderEffect.RendererInfo>();

    void Awake()
    {
        // The object's own renderers come first, then those from GetChildrenRecursive; each
        // RendererInfo gets one material list per targetable shader.
        Renderer[] thisRenderers = GetComponents<Renderer>();
        for (int i = 0; i < thisRenderers.Length; ++i)
        {
            m_rendererInfo.Add(new ShaderEffect.RendererInfo(thisRenderers[i], m_targetableShaders.Count));
        }

        IEnumerable<Renderer> renderers = transform.GetChildrenRecursive<Renderer>();
        foreach (Renderer r in renderers)
        {
            m_rendererInfo.Add(new ShaderEffect.RendererInfo(r, m_targetableShaders.Count));
        }

        foreach (ShaderEffect.RendererInfo rendererInfo in m_rendererInfo)
        {
            // Renderer.materials returns this renderer's own material instances, so parameter and
            // keyword changes do not reach other renderers sharing the asset.
            Material[] materials = rendererInfo.Renderer.materials;
            foreach (Material m in materials)
            {
                for (int i = 0; i < m_targetableShaders.Count; ++i)
                {
                    // Each material is matched by reference against every targetable shader, so a
                    // shader listed twice puts the material into both lists.
                    if (ReferenceEquals(m.shader, m_targetableShaders[i]))
                    {
                        rendererInfo.TargetedMaterialsByShader[i].Add(m);
                    }
                }
            }
        }

        // Effects are initialised last because their first update writes into the material lists
        // built above.
        foreach (ShaderEffect shaderEffect in m_shaderEffects)
        {
            shaderEffect.Owner = this;
            shaderEffect.Init();
        }
    }
    
    void Update()
    {
        foreach (ShaderEffect shaderEffect in m_shaderEffects)
        {
            shaderEffect.UpdateShaderValueTransition(Time.deltaTime);
        }
    }

    public void ApplyIncreaseDelta(int a_delta)
    {
        foreach (ShaderEffect shaderEffect in m_shaderEffects)
        {
            // Every effect's counter moves by the same delta.
            shaderEffect.ApplyIncreaseDelta(a_delta);
        }
    }

    public List<Shader> TargetShaders { get { return m_targetableShaders; } }
    public List<ShaderEffect.RendererInfo> TargetRenderers { get { return m_rendererInfo; } }
}
