using UnityEngine;

/// <summary>
/// Template component to change the colour for CustomisationCards which are styled as hairs.
/// </summary>
/// <remarks>
/// Extends CardTemplateComponents as it is a standalone component, and does not alter any RarityVariable states.
/// </remarks>
public class HairColourCardTemplateComponent : CardTemplateComponent
{
    // The GameObject which contains the coloured hair sprite
    [SerializeField]
    private GameObject m_colouredHairContainer;
    // The GameObject which contains the uncoloured hair sprite
    [SerializeField]
    private GameObject m_uncolouredHairContainer;
    // The UITexture to change colour of
    [SerializeField]
    private UITexture m_topSprite;


    /// <summary>
    /// This is kept so HandleOnColourChanged can read the display colour index. It is cleared on
    /// free.
    /// </summary>
    private CustomisationCard m_card;


    public HairColourCardTemplateComponent() : base()
    {

    }

    /// <summary>
    /// Initialises the component by enabling the correct GameObject holder, and setting the colour instance.
    /// </summary>
    /// <param name="a_card">The card to set the instance data to the hair components</param>
    public override void SetCard(Card a_card)
    {
        CustomisationCard customCard = a_card as CustomisationCard;
        if (customCard != null)
        {
            m_card = customCard;

            // subscribes to changes
            customCard.OnColourChanged -= HandleOnColourChanged;
            // The removal just above stops a repeated SetCard on the same card from adding a
            // second handler.
            customCard.OnColourChanged += HandleOnColourChanged;

            PlayerStyleSet set = this.GetStyleSet(m_card);
            // With no style set, the containers keep their previous state and no colour is
            // applied, although the handler stays subscribed.
            if (set != null)
            {
                bool hasColour = set.m_hasColour;
                // Enable/disable depending on element style colour state
                m_colouredHairContainer.SetActive(hasColour);
                m_uncolouredHairContainer.SetActive(!hasColour);

                // The current colour is applied immediately instead of waiting for the first
                // change event.
                this.HandleOnColourChanged();
            }
        }
    }

    /// <summary>
    /// Obtains the gender style set for the target custom card using the current player as a gender reference
    /// </summary>
    /// <param name="a_card">The card to find the set for - Loaded Set if player and card are same gender, otherwise new loaded set</param>
    /// <returns>The PlayerStyleSet for the target card for display</returns>
    private PlayerStyleSet GetStyleSet(CustomisationCard a_card)
    {
        // This returns null when the player has no customisation data or no gender set can be
        // obtained.
        if (Player.Instance.Customisation != null)
        {
            PlayerGenderSet playerSet = Player.Instance.Customisation.GenderSet;
            if (playerSet != null && Player.Instance.Customisation.Gender == a_card.Gender)
            {
                return playerSet.LoadStyleSet(a_card.GenderStyleIndex);
            }
            
            // This path is also reached when the genders match but the player's gender set is
            // null.
            playerSet = Player.Instance.Customisation.LoadGenderSet(a_card.Gender);
            if (playerSet != null)
            {
                return playerSet.LoadStyleSet(a_card.GenderStyleIndex);
            }
        }
        return null;
    }

    /// <summary>
    /// Cleans up for safe unloading where required, unsubscribes from card action events
    /// </summary>
    protected override void OnFree(Card a_card)
    {
        CustomisationCard customCard = a_card as CustomisationCard;
        if (customCard != null)
        {
            customCard.OnColourChanged -= HandleOnColourChanged;
            // This is cleared only for CustomisationCards, matching where SetCard assigned it.
            m_card = null;
        }
        base.OnFree(a_card);
    }

    /// <summary>
    /// Event which occurs when the colour changes, updates the colour of the UITexture.
    /// </summary>
    private void HandleOnColourChanged()
    {
        // m_card is set here, because this handler is subscribed only while a CustomisationCard is
        // bound.
        int index = m_card.DisplayColourIndex;
        HairColourDefinitions.HairColourDefinition def = Player.Instance.Customisation.GetHairColourForIndex(index);
        m_topSprite.color = def.UIColour;
    }
}
