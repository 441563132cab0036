/*
 * A pooled deck slot for one companion card prefab. Create assigns the prefab and an optional
 * callback for selecting the empty slot. It then chooses which unlock requirement to show, if any,
 * in a lazily created CompanionUnlockUIAttachment. RefreshRequirements destroys that attachment
 * and re-runs a similar choice. Awake wires the container events so that the empty-slot selectable
 * is enabled only while the container is empty, and the group's default selectable follows the top
 * card.
 */
using System;
using UnityEngine;

public class UICompanionDeckSlot : MonoBehaviour
{
	//============================================================
	//	MEMBERS
	//============================================================
	[SerializeField] private CardContainer m_container = null;
	[SerializeField] private StringLink m_requirementString = null;
	[SerializeField] private StringLink m_dlcRequirementString = null;
	[SerializeField] private StringLink m_numChallengeRequirementString = null;
	[SerializeField] private UISprite m_cardSprite = null;
	[SerializeField] private UISelectable m_emptySlotSelectable = null;
	[SerializeField] private CompanionUnlockUIAttachment m_uiAttachmentPrefab = null;
	[SerializeField] private GameObject m_selectionEffect = null;

	/// <summary>
	/// This is set only by Create. CompanionType and RefreshRequirements dereference it, so they
	/// need Create to have run first.
	/// </summary>
	private CompanionCard m_companionCardPrefab = null;
	/// <summary>
	/// This is a single attachment per slot, reused by CreateAttachment until OnRemove destroys it.
	/// </summary>
	private CompanionUnlockUIAttachment m_uiAttachment = null;
	private Action<CompanionCard> OnEmptySelectAction = null;

	//============================================================
	//	GET / SET
	//============================================================
	public CardContainer Container		{ get { return m_container; } }
	public UISelectable Selectable		{ get { return m_emptySlotSelectable; } }
	/// <summary>
	/// This throws if it is read before Create has assigned the prefab.
	/// </summary>
	public CompanionType CompanionType	{ get { return m_companionCardPrefab.CompanionTypeMask; } }

	//============================================================
	//	CREATE
	//============================================================
	public static UICompanionDeckSlot Create(UICompanionDeckSlot a_prefab, CompanionCard a_companionCardPrefab, Transform a_transform, Action<CompanionCard> a_onEmptySelectAction = null)
	{
		// The instance comes from the pool, so fields from an earlier use are overwritten here.
		UICompanionDeckSlot companionDeckSlot = PoolManager.Instance[a_prefab].Get(a_transform) as UICompanionDeckSlot;
		companionDeckSlot.m_companionCardPrefab = a_companionCardPrefab;
		companionDeckSlot.OnEmptySelectAction = a_onEmptySelectAction;

		ChallengeSet challengeSet = ChallengeManager.Instance.CampaignChallengeSet();
		ChallengeCard challengeCard = a_companionCardPrefab.GetNextSource() as ChallengeCard;
		// Branch 1: the next source is a challenge card and CheckRequirements returns null. The
		// requirement label then names that challenge. This branch takes precedence over any addon
		// checks.
		if (challengeCard != null && Challenge.CheckRequirements(challengeSet, challengeCard.ChallengePrefab, ProfileManager.Instance.Profile.ChallengeData) == null)
		{
			a_companionCardPrefab.UpdateBBFields();
			CompanionUnlockUIAttachment uiAttachment = companionDeckSlot.CreateAttachment();
			UIUtils.SetLabelText(uiAttachment.RequirementLabel, companionDeckSlot.m_requirementString, UIManager.StringLibrary, new StringReaderParam(challengeCard.Title, challengeCard.StringLibrary));
		}
		else if (a_companionCardPrefab.AddonContentComponent != null)
		{
			Addon addon = a_companionCardPrefab.AddonContentComponent.Parent;
			if (addon != null)
			{
				if (!a_companionCardPrefab.AddonContentComponent.IsUnlocked())
				{
					AddonSet parentSet = null;
					// This picks the first parent set available on the platform. If none is
					// available, no attachment is made.
					foreach (AddonSetLink parentSetLink in addon.ParentSets)
					{
						AddonSet set = parentSetLink.Resolve();
						if (set.IsAvailableOnPlatform)
						{
							parentSet = set;
							break;
						}
					}

					if (parentSet != null)
					{
						a_companionCardPrefab.UpdateBBFields();
						CompanionUnlockUIAttachment uiAttachment = companionDeckSlot.CreateAttachment();
						UIUtils.SetLabelText(uiAttachment.RequirementLabel, companionDeckSlot.m_dlcRequirementString, UIManager.StringLibrary, new StringReaderParam(parentSet.Title, parentSet.StringLibrary));
						UIUtils.SetLabelText(uiAttachment.TitleLabel, a_companionCardPrefab.Title, a_companionCardPrefab.StringLibrary);
					}
				}
				else if (!addon.HasMetRequirements(ProfileManager.Instance.Profile))
				{
					a_companionCardPrefab.UpdateBBFields();
					CompanionUnlockUIAttachment uiAttachment = companionDeckSlot.CreateAttachment();
					switch (addon.RequirementType)
					{
						case Addon.UnlockRequirement.SpecificChallenge:
						{
							Card card = addon.SpecificChallenge;
							if (card != null)
							{
								UIUtils.SetLabelText(uiAttachment.RequirementLabel, companionDeckSlot.m_requirementString, UIManager.StringLibrary, new StringReaderParam(card.Title, card.StringLibrary));
							}
							break;
						}
						case Addon.UnlockRequirement.NumberOfChallenges:
						{
							// The count is shown as plain text, for example a requirement of 5
							// becomes "5" inside the count string.
							UIUtils.SetLabelText(uiAttachment.RequirementLabel, companionDeckSlot.m_numChallengeRequirementString, UIManager.StringLibrary, new StringParam(addon.NumberOfChallengesRequirement.ToString()));
							break;
						}
					}
					UIUtils.SetLabelText(uiAttachment.TitleLabel, a_companionCardPrefab.Title, a_companionCardPrefab.StringLibrary);
				}
				else
				{
					// GetNextSource is called once per cast, and an encounter source is preferred
					// over a challenge source.
					EncounterCard encounterCard = a_companionCardPrefab.GetNextSource() as EncounterCard;
					ChallengeCard challengeCard2 = a_companionCardPrefab.GetNextSource() as ChallengeCard;
					if (encounterCard != null)
					{	
						a_companionCardPrefab.UpdateBBFields();
						CompanionUnlockUIAttachment uiAttachment = companionDeckSlot.CreateAttachment();
						UIUtils.SetLabelText(uiAttachment.RequirementLabel, companionDeckSlot.m_requirementString, UIManager.StringLibrary, new StringReaderParam(encounterCard.Title, encounterCard.StringLibrary));
						UIUtils.SetLabelText(uiAttachment.TitleLabel, a_companionCardPrefab.Title, a_companionCardPrefab.StringLibrary);
					}
					else if (challengeCard2 != null)
					{
						a_companionCardPrefab.UpdateBBFields();
						CompanionUnlockUIAttachment uiAttachment = companionDeckSlot.CreateAttachment();
						UIUtils.SetLabelText(uiAttachment.RequirementLabel, companionDeckSlot.m_requirementString, UIManager.StringLibrary, new StringReaderParam(challengeCard2.Title, challengeCard2.StringLibrary));
						UIUtils.SetLabelText(uiAttachment.TitleLabel, a_companionCardPrefab.Title, a_companionCardPrefab.StringLibrary);
					}
				}
			}
		}

		return companionDeckSlot;
	}

	//============================================================
	//	STATIC METHODS
	//============================================================
	private static bool IsSlotSelectable(UISelectableGroup a_group)
	{
		CardContainer container = a_group.GetComponent<CardContainer>();
		return (container.Cards.Count > 0);
	}

	public static void RefreshRequirements(UICompanionDeckSlot a_slot)
	{
		CompanionCard card = a_slot.m_companionCardPrefab;
		// Any existing attachment is destroyed first, so CreateAttachment below builds a fresh one
		// instead of reusing stale labels.
		a_slot.OnRemove();

		ChallengeSet challengeSet = ChallengeManager.Instance.CampaignChallengeSet();
		ChallengeCard challengeCard = card.GetNextSource() as ChallengeCard;
		if (challengeCard != null && Challenge.CheckRequirements(challengeSet, challengeCard.ChallengePrefab, ProfileManager.Instance.Profile.ChallengeData) == null)
		{
			// This mirrors the challenge branch of Create, without calling UpdateBBFields
			// beforehand.
			CompanionUnlockUIAttachment uiAttachment = a_slot.CreateAttachment();
			UIUtils.SetLabelText(uiAttachment.RequirementLabel, a_slot.m_requirementString, UIManager.StringLibrary, new StringReaderParam(challengeCard.Title, challengeCard.StringLibrary));
		}
		else if (card.AddonContentComponent != null)
		{
			Addon addon = card.AddonContentComponent.Parent;
			if (addon != null)
			{
				if (!card.AddonContentComponent.IsUnlocked())
				{
					AddonSet parentSet = null;
					foreach (AddonSetLink parentSetLink in addon.ParentSets)
					{
						AddonSet set = parentSetLink.Resolve();
						if (set.IsAvailableOnPlatform)
						{
							parentSet = set;
							break;
						}
					}

					if (parentSet != null)
					{
						CompanionUnlockUIAttachment uiAttachment = a_slot.CreateAttachment();
						UIUtils.SetLabelText(uiAttachment.RequirementLabel, a_slot.m_dlcRequirementString, UIManager.StringLibrary, new StringReaderParam(parentSet.Title, parentSet.StringLibrary));
						UIUtils.SetLabelText(uiAttachment.TitleLabel, card.Title, card.StringLibrary);
					}
				}
				else if (!addon.HasMetRequirements(ProfileManager.Instance.Profile))
				{
					card.UpdateBBFields();
					CompanionUnlockUIAttachment uiAttachment = a_slot.CreateAttachment();
					switch (addon.RequirementType)
					{
						case Addon.UnlockRequirement.SpecificChallenge:
						{
							Card cardTemp = addon.SpecificChallenge;
							if (cardTemp != null)
							{
								UIUtils.SetLabelText(uiAttachment.RequirementLabel, a_slot.m_requirementString, UIManager.StringLibrary, new StringReaderParam(cardTemp.Title, cardTemp.StringLibrary));
							}
							break;
						}
						case Addon.UnlockRequirement.NumberOfChallenges:
						{
							UIUtils.SetLabelText(uiAttachment.RequirementLabel, a_slot.m_numChallengeRequirementString, UIManager.StringLibrary, new StringParam(addon.NumberOfChallengesRequirement.ToString()));
							break;
						}
					}
					UIUtils.SetLabelText(uiAttachment.TitleLabel, card.Title, card.StringLibrary);
				}
				else
				{
					// In this branch, only an encounter source is checked for unlocked addon
					// content that meets its requirements.
					EncounterCard encounterCard = card.GetNextSource() as EncounterCard;
					if (encounterCard != null)
					{
						CompanionUnlockUIAttachment uiAttachment = a_slot.CreateAttachment();
						UIUtils.SetLabelText(uiAttachment.RequirementLabel, a_slot.m_requirementString, UIManager.StringLibrary, new StringReaderParam(encounterCard.Title, encounterCard.StringLibrary));
						UIUtils.SetLabelText(uiAttachment.TitleLabel, card.Title, card.StringLibrary);
					}
				}
			}
		}
	}

	//============================================================
	//	INIT
	//============================================================
	private void Awake()
	{
		// The group asks this slot for its default, so navigation lands on the top card or on the
		// empty placeholder.
		Container.SelectableGroup.GetDefaultSelectable = GetDefaultSelectable;

		// Removing a handler before adding it keeps at most one registration of each handler.
		m_emptySlotSelectable.OnHoverEvent -= HandleOnHoverEvent;
		m_emptySlotSelectable.OnHoverEvent += HandleOnHoverEvent;

		m_container.CardAcquiredEvent -= HandleOnSlotUpdated;
		m_container.CardAcquiredEvent += HandleOnSlotUpdated;
		m_container.CardReleasedEvent -= HandleOnSlotUpdated;
		m_container.CardReleasedEvent += HandleOnSlotUpdated;

		// The hover highlight starts hidden and is toggled by HandleOnHoverEvent.
		m_selectionEffect.gameObject.SetActive(false);
	}

	//============================================================
	//	COMPANION STUFF
	//============================================================
	public CompanionUnlockUIAttachment CreateAttachment()
	{
		// This is created once and reused, so repeated calls from the branches in Create return
		// the same attachment.
		if (m_uiAttachment == null)
		{
			m_uiAttachment = MenuManager.Instance.UIAttachmentGroup.Attach(m_uiAttachmentPrefab, transform, Vector3.zero) as CompanionUnlockUIAttachment;
		}

		return m_uiAttachment;
	}

	//============================================================
	//	GLUE
	//============================================================
	private UISelectable GetDefaultSelectable()
	{
		// For example, a slot holding 2 cards returns the top card's selectable, and an empty slot
		// returns the placeholder.
		if (Container.Cards.Count > 0)
		{
			return Container.TopCard.Selectable;
		}
		return m_emptySlotSelectable;
	}

	private void HandleOnHoverEvent(UISelectable a_selectable, bool a_isOver)
	{
		m_selectionEffect.gameObject.SetActive(a_isOver);
	}

	public void OnRemove()
	{
		// Nulling the field lets a later CreateAttachment make a new attachment instead of
		// returning the destroyed one.
		if (m_uiAttachment != null)
		{
			ObjectUtils.Destroy(m_uiAttachment.gameObject);
			m_uiAttachment = null;
		}
	}

	public void OnEmptySelect()
	{
		// The callback receives the slot's companion prefab. With no callback, selecting the empty
		// slot does nothing.
		if(OnEmptySelectAction != null)
		{
			OnEmptySelectAction(m_companionCardPrefab);
		}
	}

	/// <summary>
	/// Occurs when a card is acquired/released from the slot. Swaps out the empty state selectable, and updates the default selectable accordingly
	/// </summary>
	/// <param name="a_card"></param>
	private void HandleOnSlotUpdated(Card a_card)
	{
		// The placeholder is usable only while the container is empty, so it cannot compete with a
		// held card for selection.
		m_emptySlotSelectable.enabled = m_container.Cards.Count == 0;

		Container.SelectableGroup.DefaultSelectable = GetDefaultSelectable();
		Container.SelectableGroup.ClearHistory();
	}
}
