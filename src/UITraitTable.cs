using System.Collections.Generic;
using UnityEngine;

// A table of trait icons: one icon per trait given, which can be highlighted where a card shares the trait.
public class UITraitTable : MonoBehaviour
{
    /// <summary>
    /// ScaleFactor becomes the icon's uniform local scale, 1 by default.
    /// </summary>
    public class IconData
    {
        public Trait Trait;
        public TraitResource Resource;
        public float ScaleFactor = 1.0f;

        public IconData(Card.CardTrait a_cardTrait)
        {
            Trait = a_cardTrait.Trait;
            Resource = a_cardTrait.Resource;
        }
    }

    [SerializeField]
    private TraitIcon m_iconPrefab;

    [SerializeField]
    private UITable m_table;

    protected List<TraitIcon> m_icons = new List<TraitIcon>();

    public List<TraitIcon> Icons
    {
        get { return m_icons; }
    }

    // Replaces the icons with one for each of the data
    protected void CreateIcons(IEnumerable<IconData> a_iconData)
    {
        for (int i = 0; i < m_icons.Count; i++)
        {
            // Destroy takes effect at the end of the frame, so the list is cleared now to stop old
            // icons being returned.
            Destroy(m_icons[i].gameObject);
        }
        m_icons.Clear();

        CreateTraitIcons(a_iconData);
        m_table.Reposition();
    }

    /// <summary>
    /// Overridable, but every icon made must still go into m_icons so it is destroyed and matched
    /// later.
    /// </summary>
    protected virtual void CreateTraitIcons(IEnumerable<IconData> a_iconData)
    {
        foreach (IconData data in a_iconData)
        {
            m_icons.Add(CreateIcon(data, null));
        }
    }

    // An icon of the data under the parent, else in the table
    protected TraitIcon CreateIcon(IconData a_data, Transform a_parent)
    {
        TraitIcon icon = Instantiate(m_iconPrefab, a_parent != null ? a_parent : m_table.transform);
        icon.Set(a_data.Trait, a_data.Resource);
        icon.transform.localScale = Vector3.one * a_data.ScaleFactor;
        return icon;
    }

    // The icons of the traits whose category the card shares
    public IEnumerable<TraitIcon> GetMatchingIcons(Card a_card)
    {
        for (int i = 0; i < m_icons.Count; i++)
        {
            // Icons without a trait never match.
            if (m_icons[i].Trait != null && Card.CardHasTraitCategory(a_card, m_icons[i].Trait))
            {
                yield return m_icons[i];
            }
        }
    }
}
