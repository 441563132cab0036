/*
 * Shows a deck as a card mesh in the deck builder. On Awake it applies a common-rarity material
 * seeded by the instance ID and caches the collider. TweenToPosition drops the mesh from 3000
 * units above down to its local origin over one second.
 */
using Fentera;
using System.Linq;
using UnityEngine;

public class DeckBuilderDeck : MonoBehaviour
{
    [SerializeField] protected CardContainer m_container;
    [SerializeField] private CardContainer m_cardPoolContainer;
    [SerializeField] private CardAppearance m_appearance;
    [SerializeField] private MeshRenderer m_meshRenderer;

    private UISelectable m_selectable;
    private Collider m_collider;


    public CardContainer Container
    {
        get { return m_container; }
    }

    public CardContainer CardPoolContainer
    {
        get { return m_cardPoolContainer; }
    }

    public Collider Collider
    {
        get { return m_collider; }
    }

    public UISelectable Selectable
    {
        get
        {
            // Looked up on first access and cached, so it works before or after Awake.
            if (m_selectable == null) { m_selectable = GetComponent<UISelectable>(); }
            return m_selectable;
        }
    }

    private void Awake()
    {
        m_meshRenderer.material = m_appearance.GetMaterial(CardRarity.Common, GetInstanceID().GetHashCode());
        m_collider = GetComponent<Collider>();
    }

    public void TweenToPosition()
    {
        Vector3 from = new Vector3(0f, 3000f, 0f);
        Vector3 to = Vector3.zero;

        Transform tr = m_meshRenderer.transform;
        tr.localPosition = from;
        Go.to(tr, 1f, new GoTweenConfig().localPosition(to, false));
    }
}
