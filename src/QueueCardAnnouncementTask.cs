/*
 * Announces cards grouped by kind. Cards come from m_card, or from m_cards when m_card is unset.
 * They are merged into entries with a count, and each entry becomes one announcement whose text
 * takes the count and the card's type description. Grouping and wording both follow m_detailLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Encounter")]
[Name("Queue Card Announcement")]
public class QueueCardAnnouncementTask : QueueAnnouncementTask
{
    public enum DetailLevel
    {
        Simple,
        Detailed
    }

    [SerializeField]
    [HideInInspector]
    public DetailLevel m_detailLevel;

    [SerializeField]
    [HideInInspector]
    public BBParameter<CardLink> m_card = new BBParameter<CardLink>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_cards = new BBParameter<List<CardLink>>();

    protected override string info
    {
        get
        {
            if (m_card.value != null)
                return "Queue Card Announcement for " + m_card;
            else if (m_cards.value != null)
                return "Queue Card Announcements for " + m_cards;
            else
                return base.info;
        }
    }

    /// <summary>
    /// One group. The first card seen of its kind is the template, and Count grows with each
    /// further match.
    /// </summary>
    class CardAnnouncementData
    {
        public Card TemplateCard;
        public int Count;

        public CardAnnouncementData(Card a_card)
        {
            TemplateCard = a_card;
            Count = 1;
        }
    }

    /// <summary>
    /// Entries keep the order in which their first card appeared, e.g. cards of kinds A, B, A give
    /// A with count 2, then B with count 1.
    /// </summary>
    protected override IEnumerable<Announcement> GetAnnoucements()
    {
        List<CardAnnouncementData> data = new List<CardAnnouncementData>();
        if (m_card.value != null)
        {
            GetCardAnnouncementData(m_card.value.Resolve(), data);
        }
        else if (m_cards.value != null)
        {
            data = GetCardAnnouncementData(m_cards.value.Resolve<CardLink, Card>().ToList());
        }

        for (int i = 0; i < data.Count; ++i)
        {
            yield return GetAnnouncement(data[i]);
        }
    }

    private List<CardAnnouncementData> GetCardAnnouncementData(List<Card> a_cards)
    {
        var data = new List<CardAnnouncementData>();
        for (int i = 0; i < a_cards.Count; ++i)
        {
            var card = a_cards[i];
            GetCardAnnouncementData(card, data);
        }
        return data;
    }

    /// <summary>
    /// Simple groups by exact runtime class; Detailed groups by IsSubtypeEqual against each group's
    /// template.
    /// </summary>
    private void GetCardAnnouncementData(Card a_card, List<CardAnnouncementData> a_data)
    {
        CardAnnouncementData data = null;
        switch (m_detailLevel)
        {
            case DetailLevel.Simple:
                data = a_data.FirstOrDefault(d => d.TemplateCard.GetType() == a_card.GetType());
                break;
            case DetailLevel.Detailed:
                data = a_data.FirstOrDefault(d => d.TemplateCard.IsSubtypeEqual(a_card));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        if (data != null)
        {
            data.Count++;
        }
        else
        {
            var cardData = new CardAnnouncementData(a_card);
            a_data.Add(cardData);
        }
    }

    /// <summary>
    /// The type description uses the simple form unless Detailed is set and the template has more
    /// than one detailed parameter.
    /// </summary>
    Announcement GetAnnouncement(CardAnnouncementData a_data)
    {
        IStringLibraryReader format = null;
        object[] param = new object[1];

        var detailedParams = a_data.TemplateCard.DetailedTypeDescParams;
        if (m_detailLevel == DetailLevel.Simple || detailedParams == null || detailedParams.Length == 1)
        {
            param[0] = new StringReaderParam(a_data.TemplateCard.SimpleTypeDesc, a_data.TemplateCard.StringLibrary);
        }
        else if (m_detailLevel == DetailLevel.Detailed)
        {
            param[0] = new StringReaderParam(UIStrings.Instance.CardTypeDetailedTemplate, UIManager.StringLibrary, a_data.TemplateCard.DetailedTypeDescParams);
        }

        // Singular or plural format is chosen by the count. The count is then placed in front of
        // the description, so three matching cards give the parameters (3, description).
        if (a_data.Count == 1)
        {
            format = UIStrings.Instance.AnnouncementCard;
        }
        else
        {
            format = UIStrings.Instance.AnnouncementCards;
        }
        object[] formatParams = new object[param.Length + 1];
        formatParams[0] = a_data.Count;
        for (int i = 0; i < param.Length; ++i)
        {
            formatParams[i + 1] = param[i];
        }
        param = formatParams;

        return new Announcement(format, (StringLibrary)UIManager.StringLibrary, IconData, ColourSchemeKey, param);
    }

}
