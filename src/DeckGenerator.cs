/*
 * Builds a card deck by running an ordered series of filtering passes over a source card list,
 * taking each card from the earliest pass that still has a usable one. A subclass creates the
 * passes in InitPasses and lists them in AllPasses. The constructor counts cards already in the
 * deck against each pass's quota. Generate then repeatedly asks GetNextCard for a card, appends it
 * to the deck data and removes it from the remaining pools, stopping when the deck limit is
 * reached or every pass is exhausted. Priority-based passes sort with a partly random key, so
 * cards with equal priority come out in random order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using UnityEngine;
using Fentera;

public abstract class DeckGenerator<T> where T : Card
{
	/// <summary>
	/// Input and output of a generation run: DeckData is edited in place, losing entries whose ids
	/// are not in SourceCards and gaining one saved entry per generated card.
	/// </summary>
	public class Data
	{
		public string Title;
		public ProfileData ProfileData;
		public IPlayerDeckDataOwner Owner;
		public List<Card> SourceCards;
		public List<CardData> DeckData;
		/// <summary>
		/// A negative limit, such as the default -1, means the deck is never considered full, so
		/// generation runs until every pass is exhausted.
		/// </summary>
		public int DeckLimit = -1;
		/// <summary>
		/// Passed to PlayerDeckUtils.CheckRequirements for every candidate card.
		/// </summary>
		public List<Dungeon.CardRarityRule> RarityRules = new List<Dungeon.CardRarityRule>();
		/// <summary>
		/// The base class never reads this; RecommendedDeckGenerator reads it when building its
		/// passes.
		/// </summary>
		public Challenge.DeckRecommendationConfig DeckRecommendationConfig;
	}

	/// <summary>
	/// One selection stage: Check decides which source cards enter its pool, Sort fixes the order
	/// they are handed out, and Quota caps how many deck cards this stage may account for.
	/// </summary>
	protected abstract class Pass
	{
		private int m_quota;
		private List<Card> m_pool;

		/// <summary>
		/// Counts deck cards attributed to this pass, both pre-existing ones matched in the
		/// DeckGenerator constructor and each card returned by GetNextCard.
		/// </summary>
		public int Progress;

		public List<Card> Pool { get { return m_pool; } }
		public int Quota { get { return m_quota; } }

		/// <summary>
		/// Rebuilds the pool from scratch on each call, keeping only cards that pass Check, then
		/// reorders it with Sort.
		/// </summary>
		public void GeneratePool(List<Card> a_cardPool)
		{
			m_pool = new List<Card>();
			for (int i = 0; i < a_cardPool.Count; i++)
			{
				Card card = a_cardPool[i];
				if (Check(card))
				{
					m_pool.Add(card);
				}
			}
			m_pool = Sort(m_pool);
		}

		public abstract bool Check(Card a_card);

		/// <summary>
		/// The default keeps source-list order.
		/// </summary>
		public virtual List<Card> Sort(List<Card> a_cards)
		{
			return a_cards;
		}

		public virtual string GetCardLog(Card a_card)
		{
			return a_card.CardData.Id;
		}

		/// <summary>
		/// A quota of zero or less, such as the -1 used by most passes, means unlimited, because
		/// GetNextCard only enforces positive quotas.
		/// </summary>
		public void Init(int a_quota)
		{
			m_quota = a_quota;
		}

		/// <summary>
		/// Only peeks at the head of the pool; removing the returned card is left to
		/// DeckGenerator.Generate, so two calls without that removal return the same card but still
		/// advance Progress twice.
		/// </summary>
		public Card GetNextCard()
		{
			if (Pool.Count == 0)
				return null;

			// Example: quota 3 with Progress already 1 from existing deck cards lets this pass
			// supply two more cards before returning null.
			if (Quota > 0 && Progress >= Quota)
				return null;

			Progress++;
			return Pool[0];
		}
	}

	/// <summary>
	/// Takes every pinned card, with no quota and in source order.
	/// </summary>
	protected class PinnedPass : Pass
	{
		public PinnedPass()
		{
			Init(-1);
		}

		public override bool Check(Card a_card)
		{
			return a_card.CardData.Pinned;
		}
	}

	protected class ChallengeRecommendedPass : Pass
	{
		private List<Card> m_recommendedCards;
		private ProfileData m_profileData;

		public ChallengeRecommendedPass(IEnumerable<Card> a_recommendedCards, ProfileData a_profileData)
		{
			m_recommendedCards = new List<Card>(a_recommendedCards);
			m_profileData = a_profileData;
			Init(-1);
		}

		/// <summary>
		/// Requires the card to be seen in the profile and to match a recommended card by id, not
		/// by reference.
		/// </summary>
		public override bool Check(Card a_card)
		{
			return Card.IsSeen(a_card, m_profileData) &&
			       m_recommendedCards.Any(c => c.CardData.Id == a_card.CardData.Id);
		}

		/// <summary>
		/// Recommended cards carry no priority, so the pool is shuffled instead of sorted.
		/// </summary>
		public override List<Card> Sort(List<Card> a_cards)
		{
			a_cards.Shuffle();
			return a_cards;
		}
	}

	protected abstract class CommonPass : Pass
	{
		public override bool Check(Card a_card)
		{
			return a_card.Rarity == CardRarity.Common;
		}
	}

	protected abstract class NonBrimstonePass : Pass
	{
		public override bool Check(Card a_card)
		{
			return a_card.Rarity != CardRarity.Brimstone;
		}
	}

	protected class NewNonDeprecatedNonBrimstonePass : NonBrimstonePass
	{
		private List<Card> m_deprecatedCards;
		private ProfileData m_profileData;

		public NewNonDeprecatedNonBrimstonePass(int a_quota, IEnumerable<Card> a_deprecatedCards, ProfileData a_profileData)
		{
			m_deprecatedCards = new List<Card>(a_deprecatedCards);
			m_profileData = a_profileData;
			Init(a_quota);
		}

		/// <summary>
		/// Accepts non-Brimstone cards the profile has not seen yet whose ids are absent from the
		/// deprecated list.
		/// </summary>
		public override bool Check(Card a_card)
		{
			return base.Check(a_card) &&
			       !Card.IsSeen(a_card, m_profileData) &&
			       !m_deprecatedCards.Any(c => c.CardData.Id == a_card.CardData.Id);
		}

		/// <summary>
		/// Higher UnseenPriority first; ties come out in random order through the random low bits
		/// of the sort key.
		/// </summary>
		public override List<Card> Sort(List<Card> a_cards)
		{
			return SortCardsByPriority(a_cards, c => c.UnseenPriority);
		}

		public override string GetCardLog(Card a_card)
		{
			return string.Format("{0} (Unseen Priority {1})", base.GetCardLog(a_card), a_card.UnseenPriority);
		}
	}

	protected class TokenNonDeprecatedPass : CommonPass
	{
		private List<Card> m_deprecatedCards;
		private ProfileData m_profileData;

		public TokenNonDeprecatedPass(int a_quota, IEnumerable<Card> a_deprecatedCards, ProfileData a_profileData)
		{
			m_deprecatedCards = new List<Card>(a_deprecatedCards);
			m_profileData = a_profileData;
			Init(a_quota);
		}

		/// <summary>
		/// Rejects, in order, non-common cards, cards with no token owner, owners that
		/// TokenOwner.CanGiveTokens refuses for this profile, and deprecated ids; the null check
		/// must precede CanGiveTokens.
		/// </summary>
		public override bool Check(Card a_card)
		{
			if (!base.Check(a_card))
				return false;

			if (a_card.TokenOwner == null)
				return false;

			if (!TokenOwner.CanGiveTokens(a_card.TokenOwner, m_profileData))
				return false;

			if (m_deprecatedCards.Any(c => c.CardData.Id == a_card.CardData.Id))
				return false;

			return true;
		}

		public override List<Card> Sort(List<Card> a_cards)
		{
			return SortCardsByPriority(a_cards, GetPriority);
		}

		public override string GetCardLog(Card a_card)
		{
			return string.Format("{0} (Token Priority {1})", base.GetCardLog(a_card), GetPriority(a_card));
		}

		/// <summary>
		/// Falls back to 0 when there is no token owner, though Check already keeps such cards out
		/// of the pool.
		/// </summary>
		private int GetPriority(Card a_card)
		{
			return a_card.TokenOwner != null ? a_card.TokenOwner.TokenPriority : 0;
		}
	}

	protected class SeenNonDeprecatedPass : CommonPass
	{
		private List<Card> m_deprecatedCards;
		private ProfileData m_profileData;

		public SeenNonDeprecatedPass(IEnumerable<Card> a_deprecatedCards, ProfileData a_profileData)
		{
			m_deprecatedCards = new List<Card>(a_deprecatedCards);
			m_profileData = a_profileData;
			Init(-1);
		}

		/// <summary>
		/// Accepts common cards the profile has already seen whose ids are not deprecated.
		/// </summary>
		public override bool Check(Card a_card)
		{
			return base.Check(a_card) &&
			       Card.IsSeen(a_card, m_profileData) &&
			       !m_deprecatedCards.Any(c => c.CardData.Id == a_card.CardData.Id);
		}

		public override List<Card> Sort(List<Card> a_cards)
		{
			return SortCardsByPriority(a_cards, c => c.SeenPriority);
		}

		public override string GetCardLog(Card a_card)
		{
			return string.Format("{0} (Seen Priority {1})", base.GetCardLog(a_card), a_card.SeenPriority);
		}
	}

	/// <summary>
	/// Fills with any common card in random order, with no quota.
	/// </summary>
	protected class AnyCommonPass : CommonPass
	{
		public AnyCommonPass()
		{
			Init(-1);
		}

		public override List<Card> Sort(List<Card> a_cards)
		{
			a_cards.Shuffle();
			return a_cards;
		}
	}

	/// <summary>
	/// Fills with any platinum card in random order, with no quota.
	/// </summary>
	protected class AnyPlatinumPass : Pass
	{
		public AnyPlatinumPass()
		{
			Init(-1);
		}

		public override bool Check(Card a_card)
		{
			return a_card.Rarity == CardRarity.Platinum;
		}

		public override List<Card> Sort(List<Card> a_cards)
		{
			a_cards.Shuffle();
			return a_cards;
		}
	}

	/// <summary>
	/// Final catch-all accepting every card; CheckValidity still decides which of them can be
	/// handed out.
	/// </summary>
	protected class AnyPass : Pass
	{
		public AnyPass()
		{
			Init(-1);
		}

		public override bool Check(Card a_card)
		{
			return true;
		}

		public override List<Card> Sort(List<Card> a_cards)
		{
			a_cards.Shuffle();
			return a_cards;
		}
	}

	private Data m_data;
	/// <summary>
	/// Index of the pass currently supplying cards; within a Generate run it only moves forward, so
	/// an earlier pass is never revisited once a later one has produced a card.
	/// </summary>
	private int m_passIndex;

	protected abstract IEnumerable<Pass> AllPasses { get; }

	protected abstract void InitPasses(Data a_data);

	/// <summary>
	/// InitPasses runs first because the scan below queries AllPasses. Entries are walked backwards
	/// so RemoveAt on an unknown id does not shift entries still to be visited, and each known card
	/// bumps Progress on every pass it satisfies, so quotas include cards already in the deck.
	/// </summary>
	public DeckGenerator(Data a_data)
	{
		m_data = a_data;

		InitPasses(m_data);

		for (int i = m_data.DeckData.Count - 1; i >= 0; i--)
		{
			CardData cardData = m_data.DeckData[i];
			Card card = a_data.SourceCards.FirstOrDefault(c => c.CardData.Id == cardData.Id);
			if (card != null)
			{
				foreach (Pass pass in AllPasses)
				{
					if (pass.Check(card))
						pass.Progress++;
				}
			}
			else
			{
				Debug.LogError(string.Format("{0} found in deck data but cannot be found in source cards. Removing.", cardData.Id));
				m_data.DeckData.RemoveAt(i);
			}
		}
	}

	private List<Pass> m_activePasses = new List<Pass>();

	/// <summary>
	/// Each call resets the active passes and pass index and rebuilds every pool, but pass Progress
	/// counters are not reset, so a repeat call keeps counting against the same quotas.
	/// </summary>
	public List<Card> Generate()
	{
		m_activePasses = new List<Pass>();
		m_passIndex = 0;
		List<Card> generatedDeck = new List<Card>();
		string buildLog = string.Format("Built {0} Deck:\n", m_data.Title);
		string passLog = string.Empty;
		int passCounter = 0;
		int cardCounter = 0;
		Pass lastSuccessfulPass = null;
		// When the deck is already full, no pools are built and no cards are added, but the
		// hard-mode rarity step below still runs.
		if (!DeckFull(m_data))
		{
			foreach (Pass pass in AllPasses)
			{
				pass.GeneratePool(m_data.SourceCards);
				m_activePasses.Add(pass);
			}

			Card nc = GetNextCard(ref buildLog, ref passLog, ref passCounter, ref cardCounter, ref lastSuccessfulPass);
			while (nc != null)
			{
				generatedDeck.Add(nc);
				m_data.DeckData.Add(nc.Save());

				// Only passes from the current index onward are cleaned, since earlier ones are
				// never consulted again; taking the card out is what lets the next
				// Pass.GetNextCard see a new head card.
				for (int j = m_passIndex; j < m_activePasses.Count; j++)
				{
					m_activePasses[j].Pool.RemoveRef(nc);
				}

				nc = GetNextCard(ref buildLog, ref passLog, ref passCounter, ref cardCounter, ref lastSuccessfulPass);
			}
		}

		// Covers both pre-existing and newly added entries: any entry the owner reports as a
		// hard-mode card has its rarity overridden to Mythic.
		for (int i = 0; i < m_data.DeckData.Count; i++)
		{
			CardData cardData = m_data.DeckData[i];
			if (m_data.Owner.IsHardModeCard(cardData))
			{
				Card.OverrideRarity(cardData, (int)CardRarity.Mythic, false);
			}
		}

		// Flushes the section for the last pass that produced cards, which GetNextCard only writes
		// when it moves on to a later pass.
		LogPass(lastSuccessfulPass, ref buildLog, ref passLog, ref passCounter, ref cardCounter);

		if (generatedDeck.Count > 0)
		{
			Debug.Log(buildLog);
		}
		return generatedDeck;
	}

	/// <summary>
	/// Prunes invalid cards from every remaining pool, then walks passes from the current index and
	/// returns the first card one offers, storing that pass's index so the next call resumes there.
	/// Log state is carried across calls through the ref parameters.
	/// </summary>
	private Card GetNextCard(ref string a_buildLog, ref string a_passLog, ref int a_passCounter, ref int a_cardCounter, ref Pass a_lastSuccessfulPass)
	{
		for (int i = m_passIndex; i < m_activePasses.Count; i++)
		{
			Pass pass = m_activePasses[i];
			// Validity depends on the current DeckData, so a card can become invalid after earlier
			// picks; backward iteration keeps RemoveAt from skipping elements.
			for (int j = pass.Pool.Count - 1; j >= 0; j--)
			{
				Card card = pass.Pool[j];
				if (!CheckValidity(m_data, card))
				{
					pass.Pool.RemoveAt(j);
				}
			}
		}

		if (!DeckFull(m_data))
		{
			for (int i = m_passIndex; i < m_activePasses.Count; i++)
			{
				Pass pass = m_activePasses[i];
				// Stepping past the current pass means it is empty or at quota. The counter also
				// rises for passes that yield nothing, so section numbers in the log can have
				// gaps.
				if (i != m_passIndex)
				{
					// Log the previous pass before moving on to the next one
					if (!string.IsNullOrEmpty(a_passLog))
					{
						LogPass(a_lastSuccessfulPass, ref a_buildLog, ref a_passLog, ref a_passCounter, ref a_cardCounter);
					}

					// Reset log for new pass
					a_cardCounter = 0;
					a_passLog = string.Empty;
					a_passCounter++;
				}

				Card card = pass.GetNextCard();
				if (card != null)
				{
					a_cardCounter++;
					a_passLog += string.Format("\n - {0}", pass.GetCardLog(card));
					a_lastSuccessfulPass = pass;
					m_passIndex = i;
					return card;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// A card is usable only if it is not hidden, is of the generator's card type T, is not already
	/// in DeckData, and CheckRequirements returns null for it.
	/// </summary>
	private bool CheckValidity(Data a_data, Card a_card)
	{
		if (a_card.CardData.Hidden)
			return false;

		if (!(a_card is T))
			return false;

		if (PlayerDeckUtils.ContainsCard(a_data.DeckData, a_card))
			return false;

		if (PlayerDeckUtils.CheckRequirements(a_card, a_data.Owner, a_data.DeckData, a_data.RarityRules) != null)
			return false;

		return true;
	}

	/// <summary>
	/// Example: limit 20 with 20 entries is full; limit -1 never is.
	/// </summary>
	private bool DeckFull(Data a_data)
	{
		return a_data.DeckLimit >= 0 && a_data.DeckData.Count >= a_data.DeckLimit;
	}

	/// <summary>
	/// Does nothing if no pass produced a card; the quota suffix appears only for positive quotas,
	/// matching how Pass.GetNextCard enforces them.
	/// </summary>
	private void LogPass(Pass a_pass, ref string a_buildLog, ref string a_passLog, ref int a_passCounter, ref int a_cardCounter)
	{
		if (a_pass != null)
		{
			string passProgress = string.Empty;
			if (a_pass.Quota > 0)
			{
				passProgress = " (Quota " + a_pass.Quota + ")";
			}
			a_buildLog += string.Format("\n{0}. {1} added {2} cards{3}:{4}\n", a_passCounter, a_pass.GetType().Name, a_cardCounter, passProgress, a_passLog);
		}
	}

	private class SortEntry
	{
		public uint Key;
		public Card Card;
	}

	/// <summary>
	/// Orders cards by descending key. The minimum and maximum priority are found first so
	/// GenerateSortKey can pack each card's offset from the minimum into the high bits; an empty
	/// input gives an empty list.
	/// </summary>
	private static List<Card> SortCardsByPriority(List<Card> a_cards, Func<Card, int> a_getPriority)
	{
		int min = int.MaxValue, max = int.MinValue;
		for (int i = 0; i < a_cards.Count; i++)
		{
			int value = a_getPriority(a_cards[i]);
			if (value < min)
				min = value;
			if (value > max)
				max = value;
		}

		List<SortEntry> entries = new List<SortEntry>();
		for (int i = 0; i < a_cards.Count; i++)
		{
			Card card = a_cards[i];
			uint key = GenerateSortKey(a_getPriority(card), min, max);
			entries.Add(new SortEntry { Key = key, Card = card });
		}

		IOrderedEnumerable<SortEntry> entriesByPriority = entries.OrderByDescending(e => e.Key);

		List<Card> cardsByPriority = new List<Card>();
		foreach (SortEntry entry in entriesByPriority)
		{
			cardsByPriority.Add(entry.Card);
		}

		return cardsByPriority;
	}

	/// <summary>
	/// Example: min 2 and max 7 give a range of 5 (binary 101), so usedBits is 3; priority 6
	/// becomes offset 4 shifted left by 28, with random noise in the low 28 bits. Higher offsets
	/// always win because the noise never reaches the offset bits, and when all priorities are
	/// equal usedBits is 0, so the key is wholly random.
	/// </summary>
	private static uint GenerateSortKey(int a_value, int a_minValue, int a_maxValue)
	{
		// Find the most significant bit of the range of possible values that actually exist.
		int usedBits = 0;
		for (int i = 0; i < 31; i++)
		{
			if (((a_maxValue - a_minValue) & (1 << i)) != 0)
			{
				usedBits = i + 1;
			}
		}

		// Take the value we want to sort and push it to the max bits we can
		// leaving 31 - usedBits free for a random factor preventing the sort 
		// from being predictable. Cast to uint so returned value > 0.
		uint value = (uint)((a_value - a_minValue) << (31 - usedBits));

		// This bit mask selects the lowest 31 - usedBits bits from a word so 
		// we can make sure no random number uses a bit in the remaining
		// highest usedBit bits of the return key.
		uint highBitMask = 0;
		for (int i = 0; i < (31 - usedBits); i++)
		{
			highBitMask |= (uint)(1 << i);
		}

		// Random.Range with int arguments excludes the maximum, and the mask keeps the noise below
		// the offset bits, so bit 31 stays clear.
		uint random = (uint)UnityEngine.Random.Range(0, int.MaxValue) & highBitMask;
		return value | random;
	}
}
