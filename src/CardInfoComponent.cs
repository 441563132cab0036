/*
 * Base for card info widgets: SetCard fills a widget from a card, and Refresh calls OnRefresh,
 * which does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class CardInfoComponent : MonoBehaviour
{
    [SerializeField]
    protected bool m_hideIfUnseen = false;

    public virtual void OnRefresh(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
    }

    public abstract void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel);

    public void Refresh(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        this.OnRefresh(a_card, a_cardInfoPanel);
    }
}
