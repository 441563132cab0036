/*
 * Exposes light objects assigned in the inspector; nothing here toggles them.
 */
using UnityEngine;

public class ModelLight : MonoBehaviour
{
    [SerializeField] GameObject[] m_lightObjects;

    public GameObject[] LightObjects
    {
        get { return m_lightObjects; }
    }
}
