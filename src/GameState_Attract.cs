using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// This game state represents when the attract screen is active
/// </summary>
public class GameState_Attract : GameState
{
	[SerializeField]
	Menu m_attractMenu = null;

	[SerializeField]
	AttractScreen m_attractScreen = null;

	[SerializeField]
	SoundSet m_music = null;

	[SerializeField]
	AttractCardContainerController m_cardController = null;

	bool m_isFirstAttract = true;

	#region GameState Methods

	protected override void OnEnter()
	{
		MenuManager.Instance.PopAll( MenuManager.StackPriority.Primary );

		StartCoroutine(Startup());
	}

	protected override void OnExit()
	{
		MenuManager.Instance.PopAll( MenuManager.StackPriority.Primary );
		CardCamera.Instance.AttractCamera.enabled = false;
	}

#endregion

	System.Collections.IEnumerator Startup()
	{
		// The container's layout must be a LimitCardContainerLayout. Otherwise the cast gives null
		// and reading Limit on the next line throws.
		LimitCardContainerLayout cardLimitLayout = m_cardController.Container.Layout as LimitCardContainerLayout;
		int cardLimit = cardLimitLayout.Limit;

		List<ChallengeCard> cards = ChallengeManager.Instance.ChallengeCardPrefabs.ToList();

		// Set the fake card count of the layout to ensure it sets up the autofit slots properly
		int fakeCardCount = Mathf.Max(0, cards.Count - cardLimit);
		// Only prefabs beyond the layout limit count as fake cards. For example, 12 prefabs with a
		// limit of 8 give 4; 5 prefabs with a limit of 8 give 0.
		cardLimitLayout.LayoutModel.SetFakeCardCount(fakeCardCount, m_cardController.Container.Cards );

		// Respawn the card particles to ensure they pick the correct container position
		m_cardController.CardParticleWorld.RespawnAllParticles();

		// The flag is cleared on the first entry, so only that entry builds every card in one
		// frame and posts the Initial voice trigger.
		if( m_isFirstAttract )
		{
			// Instantiate all the cards at once
			m_isFirstAttract = false;
			for (int cardIter = 0; cardIter < cards.Count && cardIter < cardLimit; ++cardIter)
			{
				Card card = Card.Create(cards[cardIter], m_cardController.Container, true);
				card.MotionController.Cancel();
				m_cardController.Add(card);
			}

			Voice.Instance.PostTrigger(Voice.Trigger.Initial);
		}
		else
		{
			// Instantiate the cards slightly delayed while using card motion to scale them in
			yield return null;
			// The yield comes after even indices, so the first card shows alone and the rest
			// follow two per frame. With a limit of 8, this loop yields after cards 0, 2, 4 and 6.
			for (int cardIter = 0; cardIter < cards.Count && cardIter < cardLimit; ++cardIter)
			{
				Card cardInstance = Card.Create( cards[cardIter], m_cardController.Container, true);
				cardInstance.MotionController.Cancel();
				m_cardController.Add(cardInstance);

				// Delay every couple of instantiations
				if ((cardIter % 2) == 0)
					yield return null;
			}
		}

		DeckManager.Instance.StartingDeck.Clear();

		// Now that we have all the cards ready we can play the intro camera
		float cameraDuration = -1.0f;
		CardCamera cardCamera = CardCamera.Instance;
		// The 4 second limit applies only while StartCamera is on top. On later loops, -1 is
		// passed to Add unchanged.
		if( cardCamera.TopCamera == cardCamera.StartCamera )
		{
			// If this is the first loop of the intro camera then we limit the duration
			cameraDuration = 4.0f;
		}

		cardCamera.Add( cardCamera.AttractCamera, cameraDuration );

		// Now that we have all the cards ready we can play the intro animation on the dealer
		Dealer.Instance.PlayAnimation(Dealer.Animation.Attract, OnDealerAttractAnimationEvent );

		// Now that we have all the cards ready we can play music
		MusicManager.Instance.Push(m_music, false);

		// Wait until the camera has changed
		while (cardCamera.IsActiveCameraBlending)
		{
			yield return null;
		}

		// The attract camera is enabled only once the blend has finished. OnExit disables it
		// again.
		cardCamera.AttractCamera.enabled = true;

		// Push the actual menu now that the cards are faoded in
		while (!MenuManager.Instance.Push(m_attractMenu))
		{
			yield return null;
		}

		m_attractScreen.ShowButton();
	}

	/// <summary>
	/// The dealer's attract animation picks a pulse by its event string. Any string other than
	/// "speed" or "size" is ignored.
	/// </summary>
	void OnDealerAttractAnimationEvent( AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent )
	{
		switch( a_animationEvent.stringParameter )
		{
			case "speed":
			{
				m_cardController.PulseSpeed();
			}
			break;

			case "size":
			{
				m_cardController.PulseSize();
			}
			break;
		}
	}
}
