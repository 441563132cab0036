/*
 * Instance is the last EncounterVariables to run Awake, and becomes null when any instance is
 * destroyed.
 */
using UnityEngine;
using System.Security;

public class EncounterVariables : MonoBehaviour
{
    private static EncounterVariables m_instance;

    public static EncounterVariables Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
}
