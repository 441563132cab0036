/*
 * Shows a customisation card's warpaint artwork and colours. SetCard chooses the coloured or
 * uncoloured container by whether the card has a style index, sets the artwork textures and
 * applies the colours. The card's colour-changed event re-applies the colours until OnFree
 * unsubscribes and clears the textures.
 */
using UnityEngine;

public class WarpaintColourCardTemplateComponent : CardTemplateComponent
{
	[SerializeField]
	private GameObject m_colouredContainer;
	[SerializeField]
	private GameObject m_uncolouredContainer;
	[SerializeField]
	private UITexture m_primaryColourSprite;
	[SerializeField]
	private UITexture m_secondaryColourSprite;
	[SerializeField]
	private UITexture m_primaryDisplaySprite;
	[SerializeField]
	private UITexture m_accentDisplaySprite;

	private CustomisationCard m_card;

	public override void SetCard(Card a_card)
	{
		CustomisationCard customisationCard = a_card as CustomisationCard;
		if (customisationCard != null)
		{
			m_card = customisationCard;
			// Removing before adding keeps a single subscription if SetCard runs twice for the
			// same card.
			customisationCard.OnColourChanged -= HandleOnColourChanged;
			customisationCard.OnColourChanged += HandleOnColourChanged;
			// A negative style index counts as having no colour; for example, -1 shows the
			// uncoloured container.
			bool hasColour = customisationCard.GenderStyleIndex >= 0;
			m_colouredContainer.SetActive(hasColour);
			m_uncolouredContainer.SetActive(!hasColour);
			SetDisplay(customisationCard);
			HandleOnColourChanged();
		}
	}

	private void SetDisplay(CustomisationCard a_card)
	{
		PlayerWarpaintSet.WarpaintSetData warpaintForIndex = Player.Instance.Customisation.GetWarpaintForIndex(a_card.GenderStyleIndex);
		m_primaryDisplaySprite.mainTexture = warpaintForIndex.WarpaintUI;
		m_accentDisplaySprite.mainTexture = warpaintForIndex.WarpaintUIAccent;
	}

	protected override void OnFree(Card a_card)
	{
		CustomisationCard customisationCard = a_card as CustomisationCard;
		if (customisationCard != null)
		{
			customisationCard.OnColourChanged -= HandleOnColourChanged;
			m_card = null;
		}
		// The textures are cleared for every card type, not just customisation cards.
		m_primaryDisplaySprite.mainTexture = null;
		m_accentDisplaySprite.mainTexture = null;
		base.OnFree(a_card);
	}

	private void HandleOnColourChanged()
	{
		// Reads m_card, so SetCard must have stored a customisation card first. The primary colour
		// goes to the primary swatch and artwork, and the secondary colour to the secondary swatch
		// and accent artwork.
		int displayColourIndex = m_card.DisplayColourIndex;
		WarpaintColourDefinitions.WarpaintColourDefinition warpaintColourForIndex = Player.Instance.Customisation.GetWarpaintColourForIndex(displayColourIndex);
		m_primaryColourSprite.color = warpaintColourForIndex.PrimaryUIColour;
		m_secondaryColourSprite.color = warpaintColourForIndex.SecondaryUIColour;
		m_primaryDisplaySprite.color = warpaintColourForIndex.PrimaryUIColour;
		m_accentDisplaySprite.color = warpaintColourForIndex.SecondaryUIColour;
	}
}
