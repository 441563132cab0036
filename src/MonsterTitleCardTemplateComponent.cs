/*
 * Writes a monster card's title split into a leading letter and the rest, or uses the card's count
 * as the letter when there is no usable title. It then adds an "of" text and the suit name unless
 * the card hides its suit name. All labels are cleared first so nothing from a previously shown
 * card remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterTitleCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UILabel m_specialTitle;
    [SerializeField]
    private UILabel m_letter;
    [SerializeField]
    private UILabel m_of;
    [SerializeField]
    private UILabel m_suit;
    [SerializeField]
    private UISprite m_infinite;
    [SerializeField]
    private StringLink m_ofStringLink;

    public override IEnumerable<UILabel> RarityVariableLabels
    {
        get
        {
            yield return m_title;
            yield return m_letter;
            yield return m_of;
            yield return m_suit;
            yield return m_specialTitle;
        }
    }

    public override IEnumerable<UILabel> WearLabels
    {
        get { return this.RarityVariableLabels; }
    }

    public UILabel Letter
    {
        get { return m_letter; }
    }

    public override void SetCard(Card a_card)
    {
        MonsterCard monsterCard = a_card as MonsterCard;

        m_infinite.enabled = false;
        m_title.text = string.Empty;
        m_specialTitle.text = string.Empty;
        m_letter.text = string.Empty;
        m_of.text = string.Empty;
        m_suit.text = string.Empty;

        if (!this.TrySetNamed(monsterCard))
        {
            this.SetBasic(monsterCard);
        }

        if (!monsterCard.HideSuitName)
        {
            UIUtils.SetLabelText(m_of, m_ofStringLink);
            UIUtils.SetLabelText(m_suit, monsterCard.PrimaryAIRef.CreatureRef.Label);
        }
    }

    private bool TrySetNamed(MonsterCard a_card)
    {
        if (a_card.Title == null || !a_card.Title.HasKey)
        {
            return false;
        }

        string title = a_card.Title.GetValue(a_card.StringLibrary);

        // A key that resolves to empty text counts as no title, so the count is shown instead.
        if (string.IsNullOrEmpty(title))
        {
            return false;
        }

        // For a title "King" the letter label gets "K" and the rest, "ing", goes to the title
        // label.
        m_letter.text = title[0].ToString();

        UILabel label = m_title;

        // Cards that hide the suit name put the remainder in the special title label instead of
        // the regular one.
        if (a_card.HideSuitName)
        {
            label = m_specialTitle;
        }

        label.text = title.Substring(1);

        return true;
    }

    private void SetBasic(MonsterCard a_card)
    {
        m_letter.text = a_card.Count.ToString();
    }
}
