/*
 * Displays one trait as an icon sprite plus at most one visible state object. The state is chosen
 * from the trait's resource kind or, failing that, from the trait's positive, negative or neutral
 * type. Set picks the state, shows it and hides the others, then reapplies the stored colour state
 * to the icon's own colour components and to those of the new state. Highlight and colour changes
 * reach only the current state, so Set resets both before switching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TraitIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite m_icon;

    [SerializeField]
    private UIButtonColor[] m_spriteColours;

    // STATES

    [SerializeField]
    private TraitIconState m_defaultState; // When there is no trait

    [SerializeField]
    private TraitIconState m_positiveState;

    [SerializeField]
    private TraitIconState m_negativeState;

    [SerializeField]
    private TraitIconState m_abilityState;

    [SerializeField]
    private TraitIconState m_trialState;



    private Trait m_trait;
    private TraitResource m_resource;

    private TraitIconState m_currentState;
    private bool m_highlight;

    private UIButtonColor.State m_spriteColourState;

    public Trait Trait
    {
        get { return m_trait; }
    }

    public TraitResource Resource
    {
        get { return m_resource; }
    }

    private IEnumerable<TraitIconState> AllStates
    {
        get
        {
            yield return m_defaultState;
            yield return m_positiveState;
            yield return m_negativeState;
            yield return m_abilityState;
            yield return m_trialState;
        }
    }

    /// <summary>
    /// Yields the icon's own colour components first, then those of the current state, so colour
    /// changes follow whichever state is shown.
    /// </summary>
    private IEnumerable<UIButtonColor> SpriteColours
    {
        get
        {
            for (int i = 0; i < m_spriteColours.Length; i++)
            {
                yield return m_spriteColours[i];
            }
            if (m_currentState != null)
            {
                foreach (UIButtonColor spriteColour in m_currentState.SpriteColours)
                {
                    yield return spriteColour;
                }
            }
        }
    }

    public void SetSpriteColourState(UIButtonColor.State a_state)
    {
        m_spriteColourState = a_state;

        UpdateSpriteColours();
    }

    private void UpdateSpriteColours()
    {
        foreach (UIButtonColor colour in SpriteColours)
        {
            colour.SetState(m_spriteColourState, true);
        }
    }

    public void Highlight(bool a_on)
    {
        m_highlight = a_on;

        // Only the current state is highlighted; hidden states clear their highlight in Hide.
        if (m_currentState != null)
        {
            m_currentState.Highlight(m_highlight);
        }
    }

    public void Set(Trait a_trait, TraitResource a_traitResource)
    {
        // Resetting colour and highlight before switching leaves the old state at Normal and
        // unhighlighted, because its colours can no longer be reached once m_currentState changes.
        SetSpriteColourState(UIButtonColor.State.Normal);
        Highlight(false);

        m_trait = a_trait;
        m_resource = a_traitResource;

        if (m_trait == null)
        {
            m_icon.spriteName = string.Empty;
        }
        else
        {
            m_icon.spriteName = m_trait.IconSpriteName;
        }

        // A null result hides every state, leaving only the sprite.
        m_currentState = GetState(m_trait, m_resource);

        foreach (TraitIconState state in AllStates)
        {
            if (state == m_currentState)
            {
                state.Show();
                // m_highlight was cleared above, so the new state always starts unhighlighted.
                state.Highlight(m_highlight);
            }
            else
            {
                state.Hide();
            }
        }

        // Applies the Normal colour state to the new state's colour components as well.
        UpdateSpriteColours();
    }

    /// <summary>
    /// The resource kind wins over the trait type: ability-like resources and trials pick their
    /// states even for a null or neutral trait. Returns null for a trait whose type is none of
    /// neutral, positive or negative.
    /// </summary>
    private TraitIconState GetState(Trait a_trait, TraitResource a_traitResource)
    {
        if (a_traitResource != null)
        {
            if (a_traitResource is TraitResourceAbility
                || a_traitResource is TraitResourceCooldown
                || a_traitResource is TraitCompanionAbility
                || a_traitResource is TraitResourceBash)
            {
                return m_abilityState;
            }
            else if (a_traitResource is TraitResourceTrial)
            {
                return m_trialState;
            }
        }

        if (a_trait == null || a_trait.TraitType == Trait.Type.Neutral)
        {
            return m_defaultState;
        }
        else if (a_trait.TraitType == Trait.Type.Positive)
        {
            return m_positiveState;
        }
        else if (a_trait.TraitType == Trait.Type.Negative)
        {
            return m_negativeState;
        }

        return null;
    }

    public void SetIconColour(Color a_colour)
    {
        m_icon.color = a_colour;
    }

    
}
