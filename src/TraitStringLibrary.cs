/*
 * A StringLibrary reached through a static Instance that holds three serialized StringLink fields.
 * After its normal nested libraries, it falls back to GlobalStringLibrary.Instance when one
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TraitStringLibrary : StringLibrary
{
    public override IEnumerable<StringLibrary> NestedLibraries 
    {
        get
        {
            foreach (StringLibrary o in base.NestedLibraries)
            {
                yield return o;
            }
            // The global library is yielded last, so it is searched only after every other nested
            // library misses.
            GlobalStringLibrary global = GlobalStringLibrary.Instance;
            if (global != null)
            {
                yield return global;
            }
        }
    }

    public StringLink BashRequirementString { get { return m_bashRequirementString; } }
    [SerializeField]
    private StringLink m_bashRequirementString;
    
    public StringLink AbilityRequirementString { get { return m_abilityRequirementString; } }
    [SerializeField]
    private StringLink m_abilityRequirementString;

    public StringLink CooldownString { get { return m_cooldownString; } }
    [SerializeField]
    private StringLink m_cooldownString;

    private static TraitStringLibrary m_instance;
    public static TraitStringLibrary Instance { get { return m_instance; } }

    public override void Awake()
    {
        // Set before base.Awake, so Instance is already valid while the base builds its
        // dictionary.
        m_instance = this;
        base.Awake();
    }

    protected override void OnDestroy()
    {
        // Cleared unconditionally, even if another instance has since replaced it.
        m_instance = null;
        base.OnDestroy();
    }
}
