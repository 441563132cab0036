/*
 * Applies rim-lighting settings to a model's materials: for each material from
 * ShaderProperty.GetTargetMats it toggles a shader keyword and, when enabled, writes baseline,
 * matcap texture, pulse flag, exponent, strength and a colorblind-aware tint. Property IDs are
 * cached in Awake, so Play must run after Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterRim : ShaderProperty
{
    [SerializeField]
    private string m_keyword;
    [SerializeField]
    private bool m_enabled;
    [SerializeField]
    private ColorblindMapping m_rimTint;

    [SerializeField]
    [Range(0f, 1f)]
    private float m_rimBaseline = 0.05f;
    [SerializeField]
    [Range(0f, 20f)]
    private float m_rimExponent = 4f;
    [SerializeField]
    [Range(0f, 20f)]
    private float m_rimStrength = 1f;
    [SerializeField]
    private string[] m_multiNodes;
    [SerializeField]
    private bool m_setMaterialProperties;
    [SerializeField]
    private Texture2D m_rampMatcap;
    [SerializeField]
    private bool m_pulseRim;

    [SerializeField]
    [Tooltip("If not empty and if the material has the keyword enabled then the 'Rim Exponent Special' will be used rather than 'Rim Exponent'.")]
    private string m_specialKeyword;
    [SerializeField]
    [Range(0f, 20f)]
    private float m_rimExponentSpecial;

    private int m_rimBaselineShaderPropertyID;
    private int m_rimMatcapShaderPropertyID;
    private int m_pulseContributionShaderPropertyID;
    private int m_rimPowerShaderPropertyID;
    private int m_rimStrengthShaderPropertyID;
    private int m_rimMatcapTintShaderPropertyID;

    public override bool IsActive
    {
        get { return false; }
    }

    /// <summary>
    /// Looks up each property name once; if Play ran before this, the ID fields would still hold
    /// their default 0.
    /// </summary>
    private void Awake()
    {
        m_rimBaselineShaderPropertyID = Shader.PropertyToID("_RimBaseline");
        m_rimMatcapShaderPropertyID = Shader.PropertyToID("_RimMatcap");
        m_pulseContributionShaderPropertyID = Shader.PropertyToID("_PulseContribution");
        m_rimPowerShaderPropertyID = Shader.PropertyToID("_RimPower");
        m_rimStrengthShaderPropertyID = Shader.PropertyToID("_RimStrength");
        m_rimMatcapTintShaderPropertyID = Shader.PropertyToID("_RimMatcapTint");
    }

    public override void Play(Model a_model)
    {
        List<Material> mats = ShaderProperty.GetTargetMats(a_model, m_multiNodes);

        foreach (Material mat in mats)
        {
            if (m_enabled)
            {
                // The keyword is toggled before the special-keyword test below, so a special
                // keyword equal to m_keyword follows m_enabled.
                mat.EnableKeyword(m_keyword);
            }
            else
            {
                mat.DisableKeyword(m_keyword);
            }

            if (m_setMaterialProperties)
            {
                // Chosen per material: the special exponent applies only when a special keyword is
                // set and enabled on that material.
                float rimExponent = (string.IsNullOrEmpty(m_specialKeyword) || !mat.IsKeywordEnabled(m_specialKeyword)) ? m_rimExponent : m_rimExponentSpecial;

                mat.SetFloat(m_rimBaselineShaderPropertyID, m_rimBaseline);
                mat.SetTexture(m_rimMatcapShaderPropertyID, m_rampMatcap);
                // The boolean is passed to the shader as the float 1 or 0.
                mat.SetFloat(m_pulseContributionShaderPropertyID, (m_pulseRim) ? 1f : 0f);
                mat.SetFloat(m_rimPowerShaderPropertyID, rimExponent);
                mat.SetFloat(m_rimStrengthShaderPropertyID, m_rimStrength);
                // The tint follows the colorblind setting at the time of this call; later setting
                // changes apply only when Play runs again.
                mat.SetColor(m_rimMatcapTintShaderPropertyID, m_rimTint.GetCurrentColor());
            }
        }
    }
}
