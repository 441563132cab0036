/*
 * Animates a material colour along a trap cycle, mapping the cycle alpha through a curve onto a
 * blend between two HDR colours.
 */
using Fentera;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapColorPropertyComponent : TrapComponentBase
    {
        [SerializeField, ColorUsage(true, true, 0f, 100f, 0f, 10f)]
        private Color m_fromColor = Color.white;
        [SerializeField, ColorUsage(true, true, 0f, 100f, 0f, 10f)]
        private Color m_toColor = Color.white;
        [SerializeField]
        private AnimationCurve m_propertyCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        [SerializeField]
        private Material m_material = null;
        [SerializeField]
        private string m_propertyName = null;
        [SerializeField]
        private float m_alphaOffset = 0f;

        private int m_propertyID;

        protected override void Awake()
        {
            base.Awake();

            // The ID is cached once after registration, so OnUpdate avoids a string lookup on
            // every update.
            m_propertyID = Shader.PropertyToID(m_propertyName);
        }

        public override void OnUpdate(float a_alpha)
        {
            // The offset is added and the result wrapped. With offset 0.3, alpha 0.8 becomes about
            // 0.1 (1.1 mod 1). Color.Lerp keeps the curve output within 0 to 1.
            a_alpha += m_alphaOffset;
            a_alpha %= 1f;
            m_material.SetColor(m_propertyID, Color.Lerp(m_fromColor, m_toColor, m_propertyCurve.Evaluate(Mathf.Clamp01(a_alpha))));
        }

        public override void OnCycleComplete()
        {
        }
    }
}
