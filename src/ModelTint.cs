/*
 * Dims renderer materials toward CombatManager's DeadActorTint multiplier, or back to full colour.
 * Start records each material instance and its _Color. Tint then restarts a coroutine that waits
 * one second and fades over one second. m_progress remembers how far a fade got, so a reversed
 * fade resumes from there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModelTint : MonoBehaviour
{
    struct MaterialColor
    {
        public Material Material;
        public Color Color;
    }

    [SerializeField] Renderer[] m_renderers;

    MaterialColor[] m_materialColors;

    float m_progress;

    void Start()
    {
        var materialColors = new List<MaterialColor>();
        foreach(var renderer in m_renderers)
        {
            // Renderer.materials gives per-renderer material instances, so tinting does not change
            // shared materials.
            foreach(var material in renderer.materials)
            {
                var materialColor = new MaterialColor {
                    Material = material,
                    Color = material.GetColor("_Color")
                };
                materialColors.Add(materialColor);
            }
        }
        m_materialColors = materialColors.ToArray();
    }

    public void Tint(bool a_tint)
    {
        // Stopping first leaves only one fade running.
        this.StopAllCoroutines();
        StartCoroutine(TintMaterialColors(a_tint));
    }

    IEnumerator TintMaterialColors(bool a_tint)
    {
        yield return new WaitForSeconds(1f);
        float from     = 1f;
        float to       = CombatManager.Instance.DeadActorTint;
        float duration = 1f;
        // Example: a tint stopped at progress 0.4, then untinted, gives offset (1 - 0.4) * 1 =
        // 0.6; the first step computes 0.6, flipped to 0.4, falling to 0.
        float timeOffset = ((!a_tint) ? 1f - m_progress : m_progress) * duration;
        float time = Time.time - timeOffset;
        while(Time.time - time < duration)
        {
            m_progress = (Time.time - time) / duration;
            if(!a_tint)
                m_progress = 1f - m_progress;
            float tint = Mathf.Lerp(from, to, m_progress);
            TintMaterialColors(tint);
            yield return null;
        }
        // Snaps to the exact end value, since the last frame can stop short of it.
        m_progress = !a_tint ? 0f : 1f;
        TintMaterialColors(!a_tint ? from : to);
    }

    void TintMaterialColors(float a_tint)
    {
        // Skips work when Tint is called before Start has captured the colours.
        if(m_materialColors == null)
            return;

        for(int i = 0; i < m_materialColors.Length; ++i)
        {
            var material = m_materialColors[i];
            // Color times float scales alpha too, so the tint can also change transparency.
            var color = material.Color * a_tint;
            material.Material.SetColor("_Color", color);
        }
    }
}
