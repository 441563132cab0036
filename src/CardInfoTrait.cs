/*
 * Builds one trait row for a card info panel: a title, a description, an optional requirements
 * label and a trait icon instantiated once in Awake. SetTrait fills these from a Card.CardTrait
 * and hides the whole row when the trait is null. SetTitle can be called afterwards to replace the
 * title with other text.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class CardInfoTrait : MonoBehaviour
{
    [SerializeField] UILabel m_title;
    [SerializeField] UILabel m_description;
    [SerializeField] UILabel m_requirements;

    [SerializeField] private TraitIcon m_traitIconPrefab;
    [SerializeField] private Transform m_traitIconPivot;
    private TraitIcon m_traitIcon;

    public TraitIcon TraitIcon
    {
        get { return m_traitIcon; }
    }

    /// <summary>
    /// Instantiates one icon per row under the pivot, so TraitIcon is available before the first
    /// SetTrait call.
    /// </summary>
    private void Awake()
    {
        m_traitIcon = ObjectUtils.Instantiate(m_traitIconPrefab, m_traitIconPivot);
    }

    /// <summary>
    /// Passing a null trait deactivates the row instead of clearing its labels. The requirements
    /// label and title width are only updated when a description label is assigned.
    /// </summary>
    public void SetTrait(Card a_card, Card.CardTrait a_cardTrait)
    {
        if (a_cardTrait != null)
        {
            gameObject.SetActive(true);
            if (m_title != null)
            {
                SetTitle(a_cardTrait.Trait.Title, a_cardTrait.Trait.StringLibrary);
            }
            if (m_description != null)
            {
                // Refreshes the card's trait blackboard fields before the description text is
                // built from them.
                a_card.UpdateTraitBBFields();
                UIUtils.SetLabelText(m_description, a_cardTrait.Trait.Description, a_cardTrait.Trait.StringLibrary);

                TraitResource resource = a_cardTrait.Resource;
                if (resource != null)
                {
                    m_requirements.enabled = true;
                    UIUtils.SetLabelText(m_requirements, resource.Requirement, resource.StringLibrary, resource.RequirementParams);
                    m_requirements.text = m_requirements.text;

                    // Shrinks the title so it ends where the requirements label begins. For
                    // example, requirements at x=200 with width 60 and title at x=10 gives
                    // 200-10-60 = 130.
                    m_title.width = (int)(m_requirements.transform.localPosition.x - m_title.transform.localPosition.x) - m_requirements.width;
                }
                else
                {
                    m_requirements.enabled = false;
                    // With no requirement shown, the title takes the full description width.
                    m_title.width = m_description.width;
                }
            }
            if (m_traitIcon != null)
            {
                m_traitIcon.Set(a_cardTrait.Trait, a_cardTrait.Resource);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A null string library is accepted here, as CardInfoTrialTraits passes one for its outcome
    /// titles.
    /// </summary>
    public void SetTitle(IStringLibraryReader a_reader, StringLibrary a_stringLibrary)
    {
        UIUtils.SetLabelText(m_title, a_reader, a_stringLibrary);
    }
}
