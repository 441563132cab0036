/*
 * A card that unlocks a player customisation option. On activation it writes its gender, origin,
 * style, sigil, colour or warpaint choice into the profile's customisation data through
 * CustomisationHelper. For most types it also clears the matching player part, then it
 * re-initialises the player's customisation and calls the callback. A separate display colour
 * override lets a Style or Warpaint card show a colour other than its own index. Setting that
 * override wraps around the player's colour count and raises OnColourChanged.
 */
using UnityEngine;
using Fentera.Data;
using System;

public class CustomisationCard : Card
{
    [SerializeField]
    private CardData m_cardData;

    [SerializeField]
    private CustomisationType m_type;

    [SerializeField]
    private PlayerGender m_gender;

    [SerializeField]
    private PlayerEthnicity m_ethnicity;

    [SerializeField]
    private int m_customisationIndex = 0;

    [SerializeField]
    private int m_genderStyleIndex = 0;

    // Overrides allow us to display colours that are restricted to a profile level and disallowed when trying to set the character.
    private int m_displayColourOverride = -1;
    /// <summary>
    /// Raised after every DisplayColourIndex set, even when the value is unchanged or -1.
    /// </summary>
    public event Action OnColourChanged;

    public override CardData CardData { get { return m_cardData; } protected set { m_cardData = value; } }

    public override CardType CardType
    {
        get { return global::CardType.Customisation; }
    }

    public CustomisationType Type { get { return m_type; } set { m_type = value; } }
    public PlayerGender Gender { get { return m_gender; } }
    public PlayerEthnicity Ethnicity { get { return m_ethnicity; } }
    public int CustomisationIndex { get { return m_customisationIndex; } }
    public int GenderStyleIndex { get { return m_genderStyleIndex; } }

    public bool CanHaveColour
    {
        // Only these two types have a colour count; GetColourCount returns 0 for all others.
        get { return m_type == CustomisationType.Style || m_type == CustomisationType.Warpaint; }
    }

    public int DisplayColourIndex
    {
        get
        {
            // -1 means no override, so the card's own CustomisationIndex is shown.
            if (m_displayColourOverride == -1)
            {
                return CustomisationIndex;
            }
            else
            {
                return m_displayColourOverride;
            }
        }

        set
        {
            int newColour = value;
            // Setting -1 clears the override, and other values wrap. With 8 colours, -2 becomes 7
            // and 8 becomes 0. When the count is 0, any non-negative value becomes 0.
            if (newColour != -1)
            {
                var totalNumColours = GetColourCount();
                if (newColour < 0)
                {
                    newColour = totalNumColours - 1;
                }
                else if (newColour >= totalNumColours)
                {
                    newColour = 0;
                }
            }

            m_displayColourOverride = newColour;
            if (OnColourChanged != null)
            {
                OnColourChanged();
            }
        }
    }

    protected override void OnActivate(Action<Card> a_callback)
    {
        SaveCustomisationCard();

        // The callback is called directly after saving, not through EndActivate.
        a_callback(this);
    }

    public int GetColourCount()
    {
        switch (m_type)
        {
            case CustomisationType.Style:
                // Counts come from the live player customisation, so Player.Instance must exist.
                return Player.Instance.Customisation.NumHairColours;

            case CustomisationType.Warpaint:
                return Player.Instance.Customisation.NumWarpaintColours;
        }
        return 0;
    }

    private void SaveCustomisationCard()
    {
        // Fields are passed by ref so the helper writes each value and its Set flag straight into
        // the profile data.
        CustomisationData customisationData = ProfileManager.Instance.Profile.CustomisationData;

        switch (Type)
        {
            case CustomisationType.Gender:
                CustomisationHelper.SetCustomisationOption(CustomisationType.Gender, true, (int)Gender, ref customisationData.Gender, ref customisationData.GenderSet);
                Player.Instance.Customisation.ClearGender();
                break;

            case CustomisationType.Origin:
                CustomisationHelper.SetCustomisationOption(CustomisationType.Origin, true, (int)Ethnicity, ref customisationData.Ethnicity, ref customisationData.EthnicitySet);
                Player.Instance.Customisation.ClearEthnicity();
                break;

            case CustomisationType.Style:
                // Style and Warpaint each save two options: GenderStyleIndex picks the style or
                // pattern, and CustomisationIndex picks its colour.
                CustomisationHelper.SetCustomisationOption(CustomisationType.Style, true, GenderStyleIndex, ref customisationData.Style, ref customisationData.StyleSet);
                CustomisationHelper.SetCustomisationOption(CustomisationType.HairColour, true, CustomisationIndex, ref customisationData.HairColour, ref customisationData.HairColourSet);
                Player.Instance.Customisation.ClearStyle();
                break;

            case CustomisationType.Sigil:
                // The Sigil and Warpaint cases clear no player part before Init.
                CustomisationHelper.SetCustomisationOption(CustomisationType.Sigil, true, CustomisationIndex, ref customisationData.Sigil, ref customisationData.SigilSet);
                break;

            case CustomisationType.Colour:
                CustomisationHelper.SetCustomisationOption(CustomisationType.Colour, true, CustomisationIndex, ref customisationData.Colour, ref customisationData.ColourSet);
                Player.Instance.Customisation.ClearColour();
                break;

            case CustomisationType.Warpaint:
                CustomisationHelper.SetCustomisationOption(CustomisationType.Warpaint, true, GenderStyleIndex, ref customisationData.Warpaint, ref customisationData.WarpaintSet);
                CustomisationHelper.SetCustomisationOption(CustomisationType.WarpaintColour, true, CustomisationIndex, ref customisationData.WarpaintColour, ref customisationData.WarpaintColourSet);
                break;
        }

        // Runs for every type, including values with no case such as HairColour, so the player's
        // customisation is always re-initialised after the profile data changes.
        Player.Instance.Customisation.Init();
    }

    public enum CustomisationType
    {
        Gender = 0,
        Origin,
        Style,
        Sigil,
        Colour,
        HairColour,
        Warpaint,
        WarpaintColour,
        
        /// <summary>
        /// Values run from Gender = 0 to WarpaintColour = 7, so Count is 8, the number of options.
        /// </summary>
        Count
    }
}
