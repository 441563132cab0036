/*
 * Toggles one pip's highlight object: hidden on Awake, then shown or hidden by each Select call
 * from PipMenu.
 */
using UnityEngine;

[RequireComponent(typeof(UISelectable))]

public class PipMenuItem : MonoBehaviour
{
    [SerializeField]
    GameObject m_activeGameObject;

    private void Awake()
    {
        m_activeGameObject.SetActive(false);
    }

    public void Select(bool a_isSelected)
    {
        m_activeGameObject.SetActive(a_isSelected);
    }
}
