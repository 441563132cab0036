using UnityEngine;

// Scales a nav bar control up while its effect is on, and back while off.
public class UIEffectToggle : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_onScale = Vector3.one * 1.1f;

    [SerializeField]
    private Vector3 m_offScale = Vector3.one;

    public void ToggleEffect(bool a_on)
    {
        // Off sets m_offScale, not whatever scale the object had before.
        transform.localScale = a_on ? m_onScale : m_offScale;
    }
}
