/*
 * Pins a UI element to a card, or to a named attach node on its model, using the same 3D-to-2D
 * camera projection as UIAttachment. Set stores the card and calls the OnSet hook that subclasses
 * override. From then on LateUpdate repositions the element each frame and hides its visuals while
 * the card's motion controller has a target.
 */
using UnityEngine;

public class UICardAttachment : MonoBehaviour
{
    [SerializeField] private Vector3 m_offset;
    /// <summary>
    /// If empty, the card's own position is used; a name that finds no node falls back the same
    /// way.
    /// </summary>
    [SerializeField] private string m_attachPoint;
    [SerializeField] private GameObject m_visuals;

    private Card m_Card;

    public Card Card
    {
        get { return m_Card; }
    }

    public virtual bool CanSet(Card a_card)
    {
        return true;
    }

    public void Set(Card a_card)
    {
        m_Card = a_card;
        OnSet();
    }

    protected virtual void OnSet()
    {
        
    }

    /// <summary>
    /// Runs after Update calls, so it reads the card's position for this frame.
    /// </summary>
    virtual protected void LateUpdate()
    {
        if (Card != null)
        {
            UpdatePosition();
        }
    }

    virtual protected void UpdatePosition()
    {
        // Visuals change only on a state change: hidden while the card has a motion target, shown
        // again once it has none or there is no controller.
        if (m_visuals != null)
        {
            if (m_visuals.activeSelf == true && Card.MotionController != null && Card.MotionController.HasTarget == true)
            {
                m_visuals.SetActive(false);
            }
            else if (m_visuals.activeSelf == false)
            {
                if (Card.MotionController == null || Card.MotionController.HasTarget == false)
                {
                    m_visuals.SetActive(true);
                }
            }
        }

        Vector3 position = Card.transform.position;
        if (string.IsNullOrEmpty(m_attachPoint) == false && Card.CardTemplate != null)
        {
            Transform attachNode = Card.CardTemplate.AnimatedProp.Model.FindAttachNode(m_attachPoint);
            if (attachNode != null)
            {
                position = attachNode.position;
            }
        }

        Vector3 screen = UI3D.Instance.UICamera.cachedCamera.WorldToScreenPoint(position);
        screen.z = 0.0f;
        Vector3 world = UI2D.Instance.UICamera.cachedCamera.ScreenToWorldPoint(screen) + m_offset;
        transform.position = world;
    }
}
