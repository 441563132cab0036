/*
 * Base component for one achievement. It holds the achievement's per-platform ids and its
 * localised name and description links, keeps the unlocked flag in the global profile key data,
 * and forwards progress to AchievementManager. Subclasses attach handlers to game events in Load,
 * remove them in Unload, and test their condition in CheckCompletion. Unlock and OnDestroy both
 * call Unload, so an unlocked or destroyed achievement stops reacting to events.
 */
using UnityEngine;

[RequireComponent(typeof(LocalStringLibrary))]
public class Achievement : MonoBehaviour, IStringLibraryOwner
{
    [SerializeField]
    private string m_baseId;
    [SerializeField]
    private int m_ps4Id;
    [SerializeField]
    private int m_xboxLiveId;
    [SerializeField]
    private string m_steamId;
    [SerializeField]
    private int m_originId;
    [SerializeField]
    private StringLink m_name;
    [SerializeField]
    private StringLink m_description;
    [SerializeField]
    private StringLink m_notAchivedDescription;
    /// <summary>
    /// Static, so this counter is shared by every achievement. Block and unblock calls nest: two
    /// BlockTransient calls need two UnblockTransient calls to return it to its earlier value.
    /// </summary>
    protected static int m_blockTransient;
    private LocalStringLibrary m_stringLibrary;
    private int m_progress;
    private readonly string m_statPrefix = "STAT_";

    public string Id
    {
        get
        {
            return m_baseId;
        }
    }

    public int PS4Id
    {
        get
        {
            return m_ps4Id;
        }
        set
        {
            m_ps4Id = value;
        }
    }

    public string SteamId
    {
        get
        {
            return m_steamId;
        }
    }

    public int XboxLiveId
    {
        get
        {
            return m_xboxLiveId;
        }
        set
        {
            m_xboxLiveId = value;
        }
    }

    public int OriginId
    {
        get
        {
            return m_originId;
        }
        set
        {
            m_originId = value;
        }
    }

    public string Name
    {
        get
        {
            LocalisationManager instance = LocalisationManager.Instance;
            // When no LocalisationManager exists, the raw string key is returned instead of
            // localised text. Description below uses the same fallback.
            return (Object)instance == (Object)null ? m_name.Key : instance.LocaliseParameter(m_name, StringLibrary, true);
        }
    }

    public string Description
    {
        get
        {
            LocalisationManager instance = LocalisationManager.Instance;
            return (Object)instance == (Object)null ? m_description.Key : instance.LocaliseParameter(m_description, StringLibrary, true);
        }
    }

    public bool IsUnlocked
    {
        get
        {
            // The flag is an int stored under the id plus "_complete", so the id "foo" is stored
            // under "foo_complete". Any nonzero value counts as unlocked, and the setter writes
            // only 1 or 0.
            return ProfileManager.Instance.ProfileCollection.GlobalKeyData.GetInt(Id + "_complete") != 0;
        }
        set
        {
            ProfileManager.Instance.ProfileCollection.GlobalKeyData.SetInt(Id + "_complete", !value ? 0 : 1);
        }
    }

    protected Fentera.Data.KeyData GlobalStatKeyData
    {
        get
        {
            return ProfileManager.Instance.ProfileCollection.GlobalKeyData;
        }
    }

    protected Fentera.Data.KeyData TransientStatKeyData
    {
        get
        {
            // Unlike GlobalStatKeyData, this reads the key data of the current profile, not the
            // profile collection.
            return ProfileManager.Instance.Profile.KeyData;
        }
    }

    protected string StatName
    {
        get
        {
            return m_statPrefix + Id;
        }
    }

    public StringLibrary StringLibrary
    {
        get
        {
            // Looked up once and then cached. RequireComponent ensures the GameObject has a
            // LocalStringLibrary to find.
            if ((Object)m_stringLibrary == (Object)null)
                m_stringLibrary = GetComponent<LocalStringLibrary>();
            return m_stringLibrary;
        }
    }

    public virtual bool HasProgress
    {
        get
        {
            return false;
        }
    }

    public int Progress
    {
        get
        {
            return m_progress;
        }
        protected set
        {
            m_progress = value;
            // Each assignment is reported to AchievementManager, even when the value has not
            // changed.
            AchievementManager.Instance.SetAchievementProgress(this, m_progress);
        }
    }

    public StringLink NameKey
    {
        get
        {
            return m_name;
        }
    }

    public StringLink DescriptionKey
    {
        get
        {
            return m_description;
        }
    }

    public virtual void Unlock()
    {
        IsUnlocked = true;
        // Unload runs after the flag is set, so the subclass handlers detach once the achievement
        // is earned.
        Unload();
    }

    public virtual void Load()
    {
    }

    public virtual void Unload()
    {
    }

    public void InitialCheckCompletion()
    {
        // Public entry point to the protected check. The base check does nothing, so only
        // overriding subclasses can unlock here.
        CheckCompletion();
    }

    protected virtual void CheckCompletion()
    {
    }

    protected string CleanInstanceName(string a_name)
    {
        // Removes the "(Clone)" suffix that Unity adds to the names of instantiated objects.
        return a_name.Replace("(Clone)", string.Empty);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        // Unloading here removes handlers on static events that would otherwise still point at a
        // destroyed object.
        Unload();
    }

    public static void BlockTransient()
    {
        ++m_blockTransient;
    }

    public static void UnblockTransient()
    {
        --m_blockTransient;
    }
}
