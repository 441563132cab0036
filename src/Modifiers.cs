/*
 * Keeps blessing and curse modifiers. Serializable Data lists pair each modifier prefab with its
 * card. The static Add, Remove and Contains edit those lists, and Add and Remove raise OnAdd and
 * OnRemove. An instance receives a Data through Init, which resolves every prefab; CreateBlessings
 * and CreateCurses then instantiate the modifiers under this transform and set their owner cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Modifiers : MonoBehaviour
{
    public delegate void ModifierDelegate(ModifierCard a_card);

    /// <summary>
    /// Static hooks invoked after each Add or Remove call.
    /// </summary>
    public static ModifierDelegate OnAdd;
    public static ModifierDelegate OnRemove;

    [Serializable]
    public class ModifierData : Modifier.Data<ModifierCard>
    {
    }

    [Serializable]
    public class Data
    {
        public List<ModifierData> Blessings = new List<ModifierData>();
        public List<ModifierData> Curses = new List<ModifierData>();

        public IEnumerable<ModifierCard> BlessingCards
        {
            get
            {
                for (int i = 0; i < Blessings.Count; i++)
                {
                    yield return Blessings[i].Card;
                }
            }
        }

        public IEnumerable<ModifierCard> CurseCards
        {
            get
            {
                for (int i = 0; i < Curses.Count; i++)
                {
                    yield return Curses[i].Card;
                }
            }
        }
    }

    private Data m_data;

    private Modifier[] m_blessings;
    private Modifier[] m_curses;

    public Modifier[] Blessings
    {
        get { return m_blessings; }
    }

    public Modifier[] Curses
    {
        get { return m_curses; }
    }

    public void Init(Data a_data)
    {
        m_data = a_data;
        
        // Resolves each prefab ahead of creation; entries that are null or have no prefab are
        // skipped, and the resolved component is not stored.
        if (m_data.Blessings != null)
        {
            for (int i = 0; i < m_data.Blessings.Count; i++)
            {
                ModifierData data = m_data.Blessings[i];
                if (data != null && data.Prefab != null)
                {
                    data.Load();
                }
            }
        }

        if (m_data.Curses != null)
        {
            for (int i = 0; i < m_data.Curses.Count; i++)
            {
                ModifierData data = m_data.Curses[i];
                if (data != null && data.Prefab != null)
                {
                    data.Load();
                }
            }
        }
    }

    /// <summary>
    /// Needs Init first, since it reads m_data. The array matches the list length, so entries
    /// without a prefab leave null slots; for example, three blessings with the second unset give
    /// modifier, null, modifier.
    /// </summary>
    public void CreateBlessings()
    {
        if (m_data.Blessings != null)
        {
            m_blessings = new Modifier[m_data.Blessings.Count];
            for (int i = 0; i < m_data.Blessings.Count; i++)
            {
                ModifierData data = m_data.Blessings[i];
                if (data.Prefab != null)
                {
                    m_blessings[i] = ObjectUtils.Instantiate(data.Load(), transform, true);
                    // Setting Owner also copies the card's modifier reference onto the new
                    // instance.
                    m_blessings[i].Owner = data.Card;
                }
            }
        }
    }

    public void CreateCurses()
    {
        if (m_data.Curses != null)
        {
            m_curses = new Modifier[m_data.Curses.Count];
            for (int i = 0; i < m_data.Curses.Count; i++)
            {
                ModifierData data = m_data.Curses[i];
                if (data.Prefab != null)
                {
                    m_curses[i] = ObjectUtils.Instantiate(data.Load(), transform, true);
                    m_curses[i].Owner = data.Card;
                }
            }
        }
    }

    public static void Add(Data a_data, ModifierCard a_card)
    {
        ModifierData data = new ModifierData();
        data.Prefab = a_card.Modifier;
        data.Card = a_card;

        // A card of any other type goes into neither list, yet OnAdd still fires.
        switch (a_card.Type)
        {
            case ModifierCard.ModifierType.Blessing:
                a_data.Blessings.Add(data);
                break;
            case ModifierCard.ModifierType.Curse:
                a_data.Curses.Add(data);
                break;
        }

        if (OnAdd != null)
        {
            OnAdd(a_card);
        }
    }

    /// <summary>
    /// OnRemove fires even when the card was not found.
    /// </summary>
    public static void Remove(Data a_data, ModifierCard a_card)
    {
        switch (a_card.Type)
        {
            case ModifierCard.ModifierType.Blessing:
                Remove(a_data.Blessings, a_card);
                break;
            case ModifierCard.ModifierType.Curse:
                Remove(a_data.Curses, a_card);
                break;
        }

        if (OnRemove != null)
        {
            OnRemove(a_card);
        }
    }

    /// <summary>
    /// Matches cards with ==; a card of any type other than blessing or curse gives false.
    /// </summary>
    public static bool Contains(Data a_data, ModifierCard a_card)
    {
        List<ModifierData> modifiers = null;

        switch (a_card.Type)
        {
            case ModifierCard.ModifierType.Blessing:
                modifiers = a_data.Blessings;
                break;
            case ModifierCard.ModifierType.Curse:
                modifiers = a_data.Curses;
                break;
        }

        if (modifiers != null)
        {
            foreach (ModifierData modifierData in modifiers)
            {
                if (modifierData.Card == a_card)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Removes only the first entry for the card, so a card added twice needs two removals.
    /// </summary>
    private static void Remove(List<ModifierData> a_modifiers, ModifierCard a_card)
    {
        for (int i = 0; i < a_modifiers.Count; i++)
        {
            if (a_modifiers[i].Card == a_card)
            {
                a_modifiers.RemoveAt(i);
                break;
            }
        }
    }
}
