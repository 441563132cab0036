/*
 * Shows the player's combo count as a stack of three labels. Each new count enters the top label
 * with a punch of scale while older values slide down into the lower labels. Start records each
 * label's resting position and scale, which every shift tweens back toward. When the encounter has
 * a combo objective, the required count is shown as a "/N" suffix, and a 0 is kept visible while
 * the combo is empty.
 */
using System.Linq;
using UnityEngine;

public class CombatHUDCombo : MonoBehaviour
{
    [SerializeField] private UILabel m_label0;
    [SerializeField] private UILabel m_label1;
    [SerializeField] private UILabel m_label2;
    [SerializeField] private UILabel m_requiredComboLabel;

    private GoTween m_tween0, m_tween1, m_tween2;

    private LocalTransform m_local0, m_local1, m_local2;

    /// <summary>
    /// Starts at -1 so the first Update with an encounter always writes the required-combo label,
    /// even when the requirement is 0.
    /// </summary>
    private int m_requiredCombo = -1;
    private int m_combo;

    public struct LocalTransform
    {
        public Vector3 Position;
        public Vector3 Scale;
    }

    void Start()
    {
        Transform tr0 = m_label0.transform;
        Transform tr1 = m_label1.transform;
        Transform tr2 = m_label2.transform;

        m_local0 = new LocalTransform() { Position = tr0.localPosition, Scale = tr0.localScale };
        m_local1 = new LocalTransform() { Position = tr1.localPosition, Scale = tr1.localScale };
        m_local2 = new LocalTransform() { Position = tr2.localPosition, Scale = tr2.localScale };
    }

    void Update()
    {
        // Stays 0 when there is no combo objective, which hides the suffix.
        int requiredCombo = 0;

        CombatEncounter encounter = CombatEncounter.Instance;

        if (encounter != null)
        {
            CombatObjective comboObjective = encounter.Objectives.FirstOrDefault(o => o is CombatObjectiveCombo);

            if (comboObjective != null)
            {
                requiredCombo = (comboObjective as CombatObjectiveCombo).RequiredCombo;
            }

            // The label is only rewritten when the requirement changes.
            if (m_requiredCombo != requiredCombo)
            {
                m_requiredCombo = requiredCombo;
                if (m_requiredCombo > 0)
                {
                    m_requiredComboLabel.enabled = true;
                    m_requiredComboLabel.text = "/" + requiredCombo;
                }
                else
                {
                    m_requiredComboLabel.enabled = false;
                    m_requiredComboLabel.text = string.Empty;
                }
            }
        }


        if (PlayerController.Instance && PlayerController.Instance.Combat.ComboCounter > 0)
        {
            if (PlayerController.Instance.Combat.ComboCounter != m_combo)
            {
                m_combo = PlayerController.Instance.Combat.ComboCounter;

                // All three tweens are assigned together below, so checking the first one covers
                // all of them; old tweens are destroyed before new ones start.
                if (m_tween0 != null)
                {
                    m_tween0.destroy();
                    m_tween1.destroy();
                    m_tween2.destroy();
                }

                m_label0.enabled = true;
                m_label1.enabled = true;
                m_label2.enabled = true;

                // Values shift down one label. Labels showing 4 and 3 become 5, 4 and 3 after the
                // combo reaches 5.
                m_label2.text = m_label1.text;
                m_label1.text = m_label0.text;
                m_label0.text = m_combo.ToString();

                Transform tr0 = m_label0.transform;
                Transform tr1 = m_label1.transform;
                Transform tr2 = m_label2.transform;

                Vector3 p0 = m_local0.Position;
                Vector3 p1 = m_local1.Position;
                Vector3 p2 = m_local2.Position;

                Vector3 s0 = m_local0.Scale;
                Vector3 s1 = m_local1.Scale;
                Vector3 s2 = m_local2.Scale;

                // Each lower label starts at the slot above its own and tweens into place, which
                // makes the values appear to slide down. The top label starts at double scale
                // before its punch.
                tr1.localPosition = p0;
                tr2.localPosition = p1;
                tr0.localScale = new Vector3(2f, 2f, 2f);
                tr1.localScale = s0;
                tr2.localScale = s1;

                m_tween0 = Go.to(tr0, 0.5f, (new GoTweenConfig()).scale(3f).setEaseType(GoEaseType.Punch) );
                m_tween1 = Go.to(tr1, 0.2f, (new GoTweenConfig()).localPosition(p1).scale(s1).setEaseType(GoEaseType.QuintInOut));
                m_tween2 = Go.to(tr2, 0.2f, (new GoTweenConfig()).localPosition(p2).scale(s2).setEaseType(GoEaseType.QuintInOut));
            }
        }
        else
        {
            // With no active combo, a required combo keeps a "0" visible; otherwise the top label
            // is hidden too.
            if (m_requiredCombo > 0)
            {
                m_label0.enabled = true;
                m_label0.text = 0.ToString();
            }
            else
            {
                m_label0.enabled = false;
                m_label0.text = string.Empty;
            }

            m_label1.enabled = false;
            m_label2.enabled = false;

            m_label1.text = string.Empty;
            m_label2.text = string.Empty;
        }
    }
}
