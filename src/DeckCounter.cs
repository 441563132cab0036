/*
 * Each frame shows the active deck builder mode's card count against its limit, such as "12/20",
 * coloured by whether the mode is ready.
 */
using UnityEngine;

public class DeckCounter : MonoBehaviour
{
    [SerializeField] private UILabel m_label;
    [SerializeField] private Color m_readyColour;
    [SerializeField] private Color m_notReadyColour;

    private DeckBuilderMode m_mode;


    /// <summary>
    /// The mode is captured only on enable, so a mode change while the counter is enabled is not
    /// picked up until it is re-enabled.
    /// </summary>
    private void OnEnable() => m_mode = DeckBuilder.Instance.ActiveMode;


    private void OnDisable() => m_mode = null;


    private void Update()
    {
        if (m_mode != null)
        {
            int current = m_mode.Source.Count;
            int max = m_mode.CardLimit;

            m_label.color = m_mode.IsReady ? m_readyColour : m_notReadyColour;
            m_label.text = current + "/" + max;
        }
    }
}
