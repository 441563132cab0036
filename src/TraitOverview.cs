/*
 * Shows a trait's title, description and icon for a card. Awake creates one icon under the pivot,
 * and Set reuses it. Set refreshes the card's trait fields before the text is set, and it passes
 * no resource, so the icon state follows the trait type alone.
 */
using UnityEngine;

public class TraitOverview : MonoBehaviour {

    [SerializeField]
    private UILabel m_title;

    [SerializeField]
    private UILabel m_description;

    [SerializeField]
    private TraitIcon m_traitIconPrefab;

    [SerializeField]
    private Transform m_traitIconPivot;

    private TraitIcon m_traitIcon;

    private void Awake()
    {
        m_traitIcon = ObjectUtils.Instantiate(m_traitIconPrefab, m_traitIconPivot, true);
    }

    public void Set(Card a_card, Trait a_trait)
    {
        a_card.UpdateTraitBBFields();

        UIUtils.SetLabelText(m_title, a_trait.Title, a_trait.StringLibrary);
        UIUtils.SetLabelText(m_description, a_trait.Description, a_trait.StringLibrary);

        m_traitIcon.Set(a_trait, null);
    }
}
