/*
 * Base challenge map section bound to one challenge set. When the section is shown, it saves the
 * set's count in the profile's KeyData under a key named after the set. It reports new content
 * while that saved count differs from the current one.
 */
using Fentera;
using Action = System.Action;
using Fentera.Data;
using InControl;
using System;
using UnityEngine;

public class UIChallengeMapSection : MonoBehaviour
{
    [SerializeField] private string m_displaySprite = null;
    [SerializeField] private StringLink m_title = null;
    [SerializeField] private StringLink m_subHeading = null;

    [SerializeField] private ChallengeManager.ChallengeSetNames m_challengeSet = ChallengeManager.ChallengeSetNames.None;

    public string DisplaySprite { get { return m_displaySprite; } }

    public StringLink Title { get { return m_title; } }

    public StringLink Subheading { get { return m_subHeading; } }

    public string SetName { get { return m_challengeSet.ToString(); } }

    public virtual int NumChallenges { get { return ChallengeManager.Instance.NumChallenges(m_challengeSet.ToString(), false); } }

    protected string KeyDataName { get { return "ChallengeMap_" + m_challengeSet; } }

    public virtual bool HasNewContent()
    {
        // None has no set to compare, so it never reports new content.
        if (m_challengeSet == ChallengeManager.ChallengeSetNames.None)
        {
            return false;
        }

        KeyData keyData = ProfileManager.Instance.Profile.KeyData;
        // Any difference counts, so a lower current count also reads as new.
        return keyData.GetInt(KeyDataName) != ChallengeManager.Instance.NumChallenges(m_challengeSet.ToString(), true);
    }

    protected virtual void MarkAsSeen()
    {
        KeyData keyData = ProfileManager.Instance.Profile.KeyData;
        keyData.SetInt(KeyDataName, ChallengeManager.Instance.NumChallenges(m_challengeSet.ToString(), true));
    }

    public virtual bool IsVisible()
    {
        return NumChallenges > 0;
    }

    public virtual void DisplaySection(UIChallengeNav a_challengeNav, Action a_refreshMapCallback)
    {
        ChallengeManager.Instance.SetChallengeSet(SetName);

        if (a_refreshMapCallback != null)
        {
            // The callback runs before MarkAsSeen, so the map refresh that UIChallengeMapMenu
            // starts reads HasNewContent while it is still true, in the part that runs before its
            // first yield.
            a_refreshMapCallback();
        }

        MarkAsSeen();
    }

    public virtual void HideSection()
    {
    }
}
