/*
 * Component holding an id plus name and detail string links, all read-only; its string library is
 * the LocalStringLibrary that RequireComponent keeps on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(LocalStringLibrary))]
public class AchievementGroup : MonoBehaviour, IStringLibraryOwner
{
    [SerializeField] private int m_id = 0;
    [SerializeField] private StringLink m_name;
    [SerializeField] private StringLink m_detail;

    public StringLibrary StringLibrary
    {
        get
        {
            // GetComponent runs on every read rather than being cached.
            return GetComponent<LocalStringLibrary>();
        }
    }

    public int Id
    {
        get
        {
            return m_id;
        }
    }

    public StringLink NameKey
    {
        get
        {
            return m_name;
        }
    }

    public StringLink DetailKey
    {
        get
        {
            return m_detail;
        }
    }
}
