/*
 * Supplies an eight-stage pass order for a recommended deck: pinned cards, seen
 * challenge-recommended cards, unseen non-Brimstone cards up to NewCardQuota, token commons up to
 * TokenCardQuota, seen commons, then any common, any platinum and finally any card. Earlier passes
 * fill the deck first.
 */
using System.Collections.Generic;

public class RecommendedDeckGenerator<T> : DeckGenerator<T>  where T : Card
{
	private PinnedPass m_firstPass;
	private ChallengeRecommendedPass m_secondPass;
	private NewNonDeprecatedNonBrimstonePass m_thirdPass;
	private TokenNonDeprecatedPass m_fourthPass;
	private SeenNonDeprecatedPass m_fifthPass;
	private AnyCommonPass m_sixthPass;
	private AnyPlatinumPass m_seventhPass;
	private AnyPass m_eighthPass;

	/// <summary>
	/// The body is empty because the base constructor already calls InitPasses, filling the pass
	/// fields before it scans existing deck cards.
	/// </summary>
	public RecommendedDeckGenerator(Data a_data) : base(a_data)
	{
		
	}

	protected override IEnumerable<Pass> AllPasses
	{
		get
		{
			yield return m_firstPass;
			yield return m_secondPass;
			yield return m_thirdPass;
			yield return m_fourthPass;
			yield return m_fifthPass;
			yield return m_sixthPass;
			yield return m_seventhPass;
			yield return m_eighthPass;
		}
	}

	/// <summary>
	/// DeckRecommendationConfig is dereferenced directly, so Data must supply it; each pass copies
	/// the deprecated list it receives.
	/// </summary>
	protected override void InitPasses(Data a_data)
	{
		m_firstPass = new PinnedPass();
		m_secondPass = new ChallengeRecommendedPass(a_data.DeckRecommendationConfig.RecommendedCards, a_data.ProfileData);
		m_thirdPass = new NewNonDeprecatedNonBrimstonePass(
			a_data.DeckRecommendationConfig.NewCardQuota,
			a_data.DeckRecommendationConfig.DeprecatedCards,
			a_data.ProfileData);
		m_fourthPass = new TokenNonDeprecatedPass(
			a_data.DeckRecommendationConfig.TokenCardQuota,
			a_data.DeckRecommendationConfig.DeprecatedCards,
			a_data.ProfileData);
		m_fifthPass = new SeenNonDeprecatedPass(a_data.DeckRecommendationConfig.DeprecatedCards, a_data.ProfileData);
		m_sixthPass = new AnyCommonPass();
		m_seventhPass = new AnyPlatinumPass();
		m_eighthPass = new AnyPass();
	}
}
