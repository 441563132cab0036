/*
 * Builds a floating summary of a card's traits: an icon per trait in a grid, an optional text line
 * per trait, a background sized to the icons, and a score for scored trial cards. Set always
 * clears the previous card's entries before building the new ones. Virtual hooks let subclasses
 * add traits, react to attach and detach, or decorate each added entry. Disabling the object
 * clears the built entries but keeps the card reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardTraitSummary : MonoBehaviour
{
	[SerializeField]
	private UIGrid m_iconGrid;

	[SerializeField]
	private TraitIcon m_iconPrefab;

	[SerializeField]
	private UISprite m_iconBackground;

	[SerializeField]
	private UIGrid m_textGrid;

	[SerializeField]
	private CardBriefTraitText m_textPrefab;

	[SerializeField]
	private GameObject m_scoreGameObject;

	[SerializeField]
	private UILabel m_scoreLabel;

	[SerializeField]
	private Transition m_transition;

	private Card m_card;

	private List<TraitIcon> m_icons = new List<TraitIcon>();

	private List<CardBriefTraitText> m_text = new List<CardBriefTraitText>();

	public Transition Transition => m_transition;

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		CleanUp();
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnAttach(Card a_card)
	{
	}

	protected virtual void OnDetach(Card a_card)
	{
	}

	public void Set(Card a_card, IEnumerable<Card.CardTrait> a_highlightSource = null)
	{
		// Detach runs even when no card was set, so entries are always cleared first; a null card
		// leaves the summary empty.
		Detach(m_card);
		Attach(a_card, a_highlightSource);
	}

	private void Attach(Card a_card, IEnumerable<Card.CardTrait> a_highlightSource)
	{
		m_card = a_card;
		if (m_card != null)
		{
			m_card.UpdateTraitBBFields();
			OnAttach(m_card);
			// Keeps the summary placed over the card on screen through the UI camera; this object
			// must carry the anchor component.
			WorldToScreenAnchor component = GetComponent<WorldToScreenAnchor>();
			component.Set(UI3D.Instance.UICamera.cachedCamera, m_card.gameObject);
			// The trait sequence is lazy and reads m_card, which is why the field is set first.
			IEnumerable<Card.CardTrait> cardTraits = GetCardTraits(m_card);
			foreach (Card.CardTrait item in cardTraits)
			{
				AddCardTrait(item, a_highlightSource);
			}
			float y = m_iconBackground.transform.localPosition.y;
			// The background's vertical offset beyond half a cell becomes the margin above and
			// below the icons. For example, an offset of 30 and a cell height of 40 give a margin
			// of 10, so three icons make the background 3 × 40 + 20 = 140 high.
			float margin = y - m_iconGrid.cellHeight * 0.5f;
			m_iconBackground.size = new Vector2(m_iconBackground.size.x, (float)m_icons.Count * m_iconGrid.cellHeight + margin * 2f);
			if (m_scoreGameObject != null)
			{
				if (m_card is TrialCard && Challenge.Instance != null && Challenge.Instance.IsScored)
				{
					m_scoreGameObject.SetActive(value: true);
					m_scoreLabel.color = UI2D.Instance.ColourScheme.GetTextColour("#PTS").Value;
					m_scoreLabel.text = a_card.ScoreValue.ToString();
				}
				else
				{
					m_scoreGameObject.SetActive(value: false);
				}
			}
			m_iconGrid.Reposition();
			if (m_textGrid != null)
			{
				m_textGrid.Reposition();
			}
		}
	}

	protected virtual IEnumerable<Card.CardTrait> GetCardTraits(Card a_card)
	{
		if (a_card.CanGiveTokens)
		{
			foreach (Card.CardTrait cardTrait in CardManager.Instance.GetTokenCardTraits(a_card))
			{
				yield return cardTrait;
			}
		}
		if (ShardManager.CanGiveShard(a_card, ProfileManager.Instance.Profile) && !(a_card is CompanionCard))
		{
			ShardType shardType = a_card.ShardType.ShardInstance;
			shardType.UpdateBBFields();
			yield return shardType.GetTraitForCard(a_card);
		}
		// Unseen placeholders apply only inside either deck builder, and trial cards always count
		// as seen.
		bool obeySeen = DeckBuilder.Instance.IsActive || UI3D.Instance.AdventureDeckBuilder.IsActive;
		bool seen = Card.IsSeen(m_card, ProfileManager.Instance.Profile);
		if (m_card is TrialCard)
		{
			seen = true;
		}
		if (obeySeen && !seen)
		{
			foreach (Card.CardTrait cardTrait in CardManager.Instance.GetUnseenTraits(a_card))
			{
				yield return cardTrait;
			}
		}
		else
		{
			foreach (Card.CardTrait cardTrait in a_card.CardTraits)
			{
				yield return cardTrait;
			}
			foreach (Card.CardTrait cardTrait in a_card.ExternalCardTraits)
			{
				yield return cardTrait;
			}
		}
	}

	private void AddCardTrait(Card.CardTrait a_cardTrait, IEnumerable<Card.CardTrait> a_highlightSource)
	{
		UIButtonColor.State colourState = UIButtonColor.State.Normal;
		TraitIcon traitIcon = ObjectUtils.Instantiate(m_iconPrefab, m_iconGrid.transform, true);
		m_icons.Add(traitIcon);
		traitIcon.Set(a_cardTrait.Trait, a_cardTrait.Resource);
		traitIcon.SetSpriteColourState(colourState);
		// With no explicit source, a trait is highlighted when the current challenge card also has
		// it.
		IEnumerable<Card.CardTrait> highlightSource = a_highlightSource;
		if (highlightSource == null)
		{
			Challenge challenge = Challenge.Instance;
			if (challenge != null)
			{
				Card challengeCard = challenge.Card;
				if (challengeCard != null)
				{
					highlightSource = challengeCard.CardTraits;
				}
			}
		}
		bool a_highlight = Card.CardTrait.IncludesTrait(highlightSource, a_cardTrait.Trait);
		traitIcon.Highlight(a_highlight);
		CardBriefTraitText cardBriefTraitText = null;
		// Text entries are optional; when the text prefab is set, the text grid must be set too.
		if (m_textPrefab != null)
		{
			cardBriefTraitText = ObjectUtils.Instantiate(m_textPrefab, m_textGrid.transform, true);
			m_text.Add(cardBriefTraitText);
			cardBriefTraitText.Set(a_cardTrait.Trait);
			UIButtonColor labelColour = cardBriefTraitText.LabelColour;
			if (labelColour != null)
			{
				labelColour.SetState(colourState, true);
			}
		}
		OnAddTrait(a_cardTrait, traitIcon, cardBriefTraitText);
	}

	private void Detach(Card a_card)
	{
		CleanUp();
		OnDetach(a_card);
	}

	protected virtual void CleanUp()
	{
		// DestroyImmediate removes the children at once, so the Reposition just after sees the
		// emptied grid.
		for (int i = m_icons.Count - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(m_icons[i].gameObject);
		}
		m_icons.Clear();
		m_iconGrid.Reposition();
		for (int i = m_text.Count - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(m_text[i].gameObject);
		}
		m_text.Clear();
		if (m_textGrid != null)
		{
			m_textGrid.Reposition();
		}
	}

	protected virtual void OnAddTrait(Card.CardTrait a_trait, TraitIcon a_icon, CardBriefTraitText a_text)
	{
	}
}
