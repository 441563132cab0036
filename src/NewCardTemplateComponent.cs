/*
 * Toggles a set of "new" marker widgets on a card. They show while the card's new counter is above
 * zero and the current profile has not seen the card. The state is rechecked on each push, pop and
 * seen event until OnFree unsubscribes and hides them.
 */
using UnityEngine;

public class NewCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private UIWidget[] m_widgets;

    public override void SetCard(Card a_card)
    {
        a_card.OnPushNew += RefreshState;
        a_card.OnPopNew += RefreshState;
        a_card.OnSeen += OnSee;

        this.RefreshState(a_card);
    }

    protected override void OnFree(Card a_card)
    {
        a_card.OnPushNew -= RefreshState;
        a_card.OnPopNew -= RefreshState;
        a_card.OnSeen -= OnSee;

        this.SetState(false);
    }

    private void OnSee(Card a_card)
    {
        this.RefreshState(a_card);
    }

    private void RefreshState(Card a_card)
    {
        this.SetState(a_card.NewCounter > 0 && !Card.IsSeen(a_card, ProfileManager.Instance.Profile));
    }

    private void SetState(bool a_show)
    {
        for (int i = 0; i < m_widgets.Length; i++)
        {
            UIWidget widget = m_widgets[i];
            widget.enabled = a_show;
        }
    }
}
