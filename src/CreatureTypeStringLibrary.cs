/*
 * Supplies localised names for CreatureType values. Start registers Localise with
 * LocalisationManager under the CreatureType type. Localise maps the value to one of the
 * serialized StringLinks and resolves it against the StringLibrary on the same GameObject. Values
 * without a case give an empty string.
 */
using UnityEngine;

[RequireComponent(typeof(LocalStringLibrary))]
public class CreatureTypeStringLibrary : MonoBehaviour, IStringLibraryOwner
{
    [SerializeField]
    private StringLink m_empire;
    [SerializeField]
    private StringLink m_corrupted;
    [SerializeField]
    private StringLink m_norse;
    [SerializeField]
    private StringLink m_thieves;
    [SerializeField]
    private StringLink m_skulls;
    [SerializeField]
    private StringLink m_ogre;
    [SerializeField]
    private StringLink m_mage;
    [SerializeField]
    private StringLink m_wraith;
    [SerializeField]
    private StringLink m_treants;
    [SerializeField]
    private StringLink m_shadows;
    [SerializeField]
    private StringLink m_goblins;

    /// <summary>
    /// Looked up with GetComponent on each access rather than cached.
    /// </summary>
    public StringLibrary StringLibrary
    {
        get { return GetComponent<StringLibrary>(); }
    }

    void Start()
    {
        //register
        LocalisationManager.Instance.Add(typeof(CreatureType), Localise);
    }

    /// <summary>
    /// a_object must be a boxed CreatureType or the cast throws. The lookup uses this component's
    /// own StringLibrary, not a_lib.
    /// </summary>
    public string Localise(object a_object, StringLibrary a_lib)
    {
        CreatureType creatureType = (CreatureType)a_object; 

        StringLink link = GetStringLink(creatureType);
        // A null link, from an unmapped value or an unassigned field, yields string.Empty instead
        // of a lookup.
        if (link != null)
        {
            return link.GetValue(this.StringLibrary);
        }
        return string.Empty;
    }

    private StringLink GetStringLink(CreatureType a_creatureType)
    {
        switch (a_creatureType)
        {
            case CreatureType.Empire: return m_empire;
            case CreatureType.Corrupted: return m_corrupted;
            case CreatureType.Norse: return m_norse;
            case CreatureType.Thieves: return m_thieves;
            case CreatureType.Skulls: return m_skulls;
            case CreatureType.Mage: return m_mage;
            case CreatureType.Ogre: return m_ogre;
            case CreatureType.Wraith: return m_wraith;
            case CreatureType.Treants: return m_treants;
            case CreatureType.Shadows: return m_shadows;
            case CreatureType.Goblin: return m_goblins;
            default: return null;
        }
    }
}
