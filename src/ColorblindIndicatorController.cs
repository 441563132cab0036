/*
 * On enable, sets the light, mesh material and indicator to the mapping's color for the current
 * colorblind mode, skipping any that are unassigned. The color is read only on enable, so setting
 * changes show after the next enable.
 */
using UnityEngine;

public class ColorblindIndicatorController : MonoBehaviour
{
    [SerializeField]
    private Indicator m_indicator;
    [SerializeField]
    private ColorblindMapping m_colorMapping;
    [SerializeField]
    private Light m_light;
    [SerializeField]
    private MeshRenderer m_meshRenderer;

    private void OnEnable()
    {
        SetColors(m_colorMapping.GetCurrentColor());
    }

    private void SetColors(Color color)
    {
        if (m_light != null)
        {
            m_light.color = color;
        }
        if (m_meshRenderer != null)
        {
            // sharedMaterial is the material asset, so every renderer sharing it changes color
            // too.
            m_meshRenderer.sharedMaterial.color = color;
        }
        if (m_indicator != null)
        {
            m_indicator.Color = color;
        }
    }
}
