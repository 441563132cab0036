/*
 * Holds the encounter Data for the scene and builds the CombatEncounter component from it.
 */
using System;
using UnityEngine;

public class CombatEncounterDescriptor : MonoBehaviour 
{
    private static CombatEncounterDescriptor m_instance;
    /// <summary>
    /// This same Data object is handed to CombatEncounter.Init, which appends spawners and
    /// objectives to it in place.
    /// </summary>
    private CombatEncounter.Data m_combatEncounterData = new CombatEncounter.Data();

    // Properties > Static
    
    public static CombatEncounterDescriptor Instance
    {
        get {return m_instance;}
    }
    
    // Properties > Public
    
    public CombatEncounter.Data CombatEncounterData
    {
        get { return m_combatEncounterData; }
        set { m_combatEncounterData = value; }
    }
    
    // MonoBehaviour Functions

    void Awake() 
    {
        m_instance = this;
    }

    void OnDestroy() 
    {
        m_instance = null;
    }
    
    // Public

    public static void Create()
    {
        GameObject go = new GameObject("CombatEncounterDescriptor");
        go.AddComponent<CombatEncounterDescriptor>();
    }

    // Public

    public CombatEncounter InstantiateCombatEncounter(Action a_callback)
    {
        GameObject go = new GameObject("CombatEncounter");
        // AddComponent runs Awake immediately, so CombatEncounter.Instance already points at the
        // new encounter when Init runs.
        CombatEncounter combatEncounter = go.AddComponent<CombatEncounter>();
        combatEncounter.Init(m_combatEncounterData, a_callback);
        return combatEncounter;
    }
}
