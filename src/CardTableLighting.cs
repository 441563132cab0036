/*
 * Pushes card-table lighting settings to global shader properties, so every material reading them
 * changes together. Each setter stores its value and writes the matching globals, and OnEnable
 * replays all stored serialized values, also in the editor through ExecuteInEditMode. Instance
 * refers to whichever instance ran Awake last.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CardTableLighting : MonoBehaviour
{
    [SerializeField] private Light m_mapLight;

    [SerializeField][Range(0f, 2f)] private float m_globalSpecular = 1f;
    [SerializeField] private Color m_globalSpecColor = Color.white;
    [SerializeField] private Color m_globalTint = Color.white;

    // Rim Light Settings
    [SerializeField][Range(0f, 2f)] private float m_globalRimMultiplier = 0f;

    [SerializeField][Range(0f, 1f)] private float m_globalLightScale = 1f;

    private static CardTableLighting m_instance;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still refers to this instance, so
    /// destroying an older one leaves a newer one registered.
    /// </summary>
    public static CardTableLighting Instance
    {
        get { return m_instance; }
    }

    public Light MapLight
    {
        get { return m_mapLight; }
    }

    public float GlobalSpecular
    {
        set
        {
            m_globalSpecular = value;

            Shader.SetGlobalFloat("_GlobalSpecular", m_globalSpecular);
        }
    }

    public Color GlobalTint
    {
        set
        {
            m_globalTint = value;

            Shader.SetGlobalColor("_GlobalTint", m_globalTint);
        }
    }

    public Color GlobalSpecColor
    {
        set
        {
            m_globalSpecColor = value;

            Shader.SetGlobalColor("_GlobalSpecularColor", m_globalSpecColor);
        }
    }

    /// <summary>
    /// One value drives three globals: 0.5 gives front rim 100, back rim 0.5 and rim power 25.
    /// </summary>
    public float GlobalRimMultiplier
    {
        set
        {
            m_globalRimMultiplier = value;

            Shader.SetGlobalFloat("_FrontRimStrength", m_globalRimMultiplier * 200);
            Shader.SetGlobalFloat("_BackRimStrength", m_globalRimMultiplier);
            Shader.SetGlobalFloat("_RimPower", m_globalRimMultiplier * 50);
        }
    }

    public float GlobalLightScale
    {
        set
        {
            m_globalLightScale = value;

            Shader.SetGlobalFloat("_LightScale", m_globalLightScale);
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    /// <summary>
    /// Reapplies all serialized values each time the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        SetLighting();
    }

    private void SetLighting()
    {
        GlobalSpecular = m_globalSpecular;
        GlobalTint = m_globalTint;
        GlobalSpecColor = m_globalSpecColor;
        GlobalRimMultiplier = m_globalRimMultiplier;
        GlobalLightScale = m_globalLightScale;
    }
}
