/*
 * Shows or hides a table prop by following a boolean variable on a named challenge blackboard.
 * Binding hooks the variable's change event, and each change fades the material's tint alpha,
 * starts or stops particles, fires UI effects and tweens the player counter's shader. m_visible
 * gates Show and Hide so each runs only on a real change, and snap calls skip the fade. Two static
 * events let InitShadowRealm make every live instance retry binding and let DisableChallengeRealm
 * hide them all; handlers are added in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;

public class ShadowRealmTableProp : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Material m_playerMeepleMaterial;
    [SerializeField] private MeshRenderer m_mesh;
    [SerializeField] private ParticleSystem m_particles;
    [SerializeField] private ShaderFloatTween m_playerMeepleShaderTween;

    [Header("Properties")]
    [SerializeField] private string m_propertyName = "night";
    [SerializeField] private string m_challengeBBName = "DLC_00_Shadow";
    [SerializeField] private string m_colourProp = "_TintColor";

    [Header("Timing")]
    [SerializeField] private float m_fadeTime = 1.0f;
    [SerializeField] private GoEaseType m_fadeEase = GoEaseType.SineInOut;

    /// <summary>
    /// Effect names passed to UIManager.TriggerEffect: DISPLAY and HIDE only on animated
    /// transitions, START and STOP on every transition.
    /// </summary>
    private const string DISPLAY = "ShadowRealmCardTable_Display";
    private const string HIDE = "ShadowRealmCardTable_Hide";
    private const string START = "ShadowRealmCardTable_Start";
    private const string STOP = "ShadowRealmCardTable_Stop";

    private Variable m_variable;
    private Material m_material;
    private bool m_visible;
    private GoTween m_meshTween;

    private void Awake()
    {
        // Starting as visible lets the Hide(true) below actually run if binding fails, since Hide
        // does nothing when already hidden.
        m_visible = true;

        // Reading Renderer.material gives this renderer its own material instance, so tint fades
        // here do not touch other renderers sharing the asset.
        m_material = m_mesh.material;

        OnShadowRealmInit += HandleOnShadowRealmInit;
        OnShadowRealmDisable += HandleOnShadowRealmDisable;

        if (!BindToValue())
        {
            Debug.Log("Failed to bind to property");
            Hide(true);
        }
    }

    private void OnDestroy()
    {
        // Static events keep a reference to this instance's handlers, so they must be removed here
        // or later broadcasts would call into a destroyed object.
        OnShadowRealmInit -= HandleOnShadowRealmInit;
        OnShadowRealmDisable -= HandleOnShadowRealmDisable;

        if (m_variable != null)
        {
            m_variable.onValueChanged -= OnVariableChanged;
        }

        // Snaps the player counter's shader to the hidden value, so it does not keep the shown
        // value after this prop is gone.
        UpdateMeeple(false, true);
    }

    private static event Action OnShadowRealmInit;
    private static event Action OnShadowRealmDisable;
    public static void InitShadowRealm()
    {
        if (OnShadowRealmInit != null)
            OnShadowRealmInit();
    }

    public static void DisableChallengeRealm()
    {
        if (OnShadowRealmDisable != null)
            OnShadowRealmDisable();
    }

    private void HandleOnShadowRealmInit()
    {
        BindToValue();
    }

    private void HandleOnShadowRealmDisable()
    {
        Hide();
    }

    private bool BindToValue()
    {
        // Binds at most once: when a variable is already held, or the manager, blackboard or
        // variable is missing, nothing changes and false is returned.
        if (m_variable == null && GlobalBlackboardManager.Instance != null)
        {
            GlobalBlackboard bb;
            GlobalBlackboardManager.Instance.ChallengeBlackboards.TryGetValue(m_challengeBBName, out bb);

            if (bb != null)
            {
                m_variable = bb.GetVariable<bool>(m_propertyName);
                if (m_variable != null)
                {
                    m_variable.onValueChanged += OnVariableChanged;

                    bool night = (bool)m_variable.value;
                    Debug.LogFormat("Property Found: {0}", night);
                    if (night)
                    {
                        // Forced to false so Show(true) passes its visibility check and snaps the
                        // prop on, even though Awake marked it visible.
                        m_visible = false;
                        Show(true);
                    }
                    else
                    {
                        Hide(true);
                    }

                    return true;
                }
            }
        }
        return false;
    }

    private void OnVariableChanged(string a_name, object a_value)
    {
        // The cast assumes the bound variable carries a bool; any other value type throws
        // InvalidCastException here.
        bool value = (bool)a_value;
        if (value)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void Show(bool a_snap = false)
    {
        if (!m_visible)
        {
            // A fade still running is destroyed first, so an interrupted hide cannot finish later
            // and deactivate the object just shown.
            if (m_meshTween != null)
            {
                m_meshTween.destroy();
            }

            Color c = m_material.GetColor(m_colourProp);
            c.a = 1.0f;

            // Activated before the fade so the mesh and particles are live while alpha rises from
            // its current value to 1.
            gameObject.SetActive(true);

            m_particles.Play();

            if (!a_snap)
            {
                UIManager.Instance.TriggerEffect(DISPLAY);
                m_meshTween = Go.to(m_material, m_fadeTime, new GoTweenConfig().materialColor(c, GoMaterialColorType.TintColor, false).setEaseType(m_fadeEase));
            }
            else
            {
                m_material.SetColor(m_colourProp, c);
            }

            UpdateMeeple(true, a_snap);

            m_visible = true;

            UIManager.Instance.TriggerEffect(START);
        }
    }

    private void Hide(bool a_snap = false)
    {
        if (m_visible)
        {
            if (m_meshTween != null)
            {
                m_meshTween.destroy();
            }

            Color c = m_material.GetColor(m_colourProp);
            c.a = 0.0f;

            m_particles.Stop();

            if (!a_snap)
            {
                UIManager.Instance.TriggerEffect(HIDE);
                // The object stays active until this fade completes and OnHidden deactivates it,
                // while a snap deactivates it at once.
                m_meshTween = Go.to(m_material, m_fadeTime, new GoTweenConfig().materialColor(c, GoMaterialColorType.TintColor, false).setEaseType(m_fadeEase).onComplete(OnHidden));
            }
            else
            {
                m_material.SetColor(m_colourProp, c);
                gameObject.SetActive(false);
            }

            UpdateMeeple(false, a_snap);

            m_visible = false;

            UIManager.Instance.TriggerEffect(STOP);
        }
    }

    private void UpdateMeeple(bool a_show, bool a_snap)
    {
        if ((Map.Instance != null) && (Map.Instance.PlayerCounter != null))
        {
            // Show passes (0, 1) and hide passes (1, 0) to the shader tween; nothing happens when
            // the map or its player counter is absent.
            m_playerMeepleShaderTween.Value = a_show ? new Vector2(0.0f, 1.0f) : new Vector2(1.0f, 0.0f);
            if (a_snap)
            {
                m_playerMeepleShaderTween.Snap(Map.Instance.PlayerCounter.GetComponent<Model>(), 1.0f);
            }
            else
            {
                m_playerMeepleShaderTween.Play(Map.Instance.PlayerCounter.GetComponent<Model>());
            }
        }
    }

    private void OnHidden(AbstractGoTween obj)
    {
        gameObject.SetActive(false);
    }
}
