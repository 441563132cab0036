/*
 * A bookmark for one equipment category that matches equipment cards of that category and carries
 * a title and a card index. Equality and hashing use only the category, so bookmarks with
 * different titles or indices still compare equal.
 */
using System;

public class CardBookmarkEquipmentType : ICardBookmark
{
    private IStringLibraryReader m_title;
    private int m_index;
    private Equipment.EquipmentType m_equipmentType;

    public CardBookmarkEquipmentType(IStringLibraryReader a_title, int a_index, Equipment.EquipmentType a_equipmentType)
    {
        m_title = a_title;
        m_index = a_index;
        m_equipmentType = a_equipmentType;
    }

    public override bool Equals(object a_obj)
    {
        CardBookmarkEquipmentType a = a_obj as CardBookmarkEquipmentType;
        return a != null && a.m_equipmentType == m_equipmentType;
    }

    public override int GetHashCode()
    {
        return m_equipmentType.GetHashCode();
    }

    public IStringLibraryReader Title
    {
        get { return m_title; }
    }

    public int Index
    {
        get { return m_index; }
    }

    /// <summary>
    /// Cards that are not equipment never match.
    /// </summary>
    public bool Evaluate(Card a_card)
    {
        EquipmentCard equipmentCard = a_card as EquipmentCard;
        return equipmentCard != null && equipmentCard.EquipmentCategory == m_equipmentType;
    }
}
