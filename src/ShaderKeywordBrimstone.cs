/*
 * When played, turns one shader keyword on or off on every material of a model's named renderer
 * groups. It can also assign a fixed set of brimstone textures, an HDR glow colour and a strength
 * of 1 to the same materials. All the work happens at once in Play, so IsActive is always false.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaderKeywordBrimstone : ShaderProperty
{
    [SerializeField] string m_keyword;
    [SerializeField] bool m_enabled;
    [SerializeField] string[] m_multiNodes;

    [SerializeField] bool m_setMaterialProperties;
    [SerializeField] Texture2D m_brimstoneCracksAlbedoHeight;
    [SerializeField] Texture2D m_brimstoneCracksEmissionMask;
    [SerializeField] Texture2D m_brimstoneCracksNormal;
    [SerializeField] Texture2D m_brimstoneMetallicGloss;
    [SerializeField] Texture2D m_brimstoneLavaFlow;
    /// <summary>
    /// ColorUsage enables the HDR picker, so the glow colour can go above 1.
    /// </summary>
    [SerializeField, ColorUsage(true, true, 0f, 8f, 0.125f, 3f)] Color m_brimstoneGlowColor = Color.white;

    public override bool IsActive { get { return false; } }

    public override void Play(Model a_model)
    {
        List<Material> mats = ShaderProperty.GetTargetMats(a_model, m_multiNodes);

        foreach(Material m in mats)
        {
            if(m_enabled)
            {
                m.EnableKeyword(m_keyword);
            }
            else
            {
                m.DisableKeyword(m_keyword);
            }

            if(m_setMaterialProperties)
            {
                m.SetTexture("_BrimstoneCracksAlbedoHeight", m_brimstoneCracksAlbedoHeight);
                m.SetTexture("_BrimstoneCracksEmissionMask", m_brimstoneCracksEmissionMask);
                m.SetTexture("_BrimstoneCracksNormal", m_brimstoneCracksNormal);
                m.SetTexture("_BrimstoneMetallicGloss", m_brimstoneMetallicGloss);
                m.SetTexture("_BrimstoneLavaFlow", m_brimstoneLavaFlow);
                m.SetColor("_BrimstoneGlowColor", m_brimstoneGlowColor);
                // Strength is set to full whenever properties are assigned, whether the keyword is
                // being enabled or disabled.
                m.SetFloat("_BrimstoneStrength", 1.0f);
            }
        }
    }
}
