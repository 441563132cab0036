/*
 * Picks slots whose top card is an unrevealed encounter card, other than the last selected slot,
 * and reveals them through the 2D UI. Candidates can be filtered by an actionable path from the
 * last selected slot and by m_condition, which runs with each slot as its agent. All candidates
 * are kept, or only the first m_numCards after sorting by distance or shuffling. OnRevealed runs
 * either at once or as the UI's callback; it stores the revealed cards and ends the action.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name( "Reveal Map" )]
public class RevealMapTask : ActionTask
{
	#region Variables

	/// <summary>
	/// Reveal every revealable slot
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_all = new BBParameter<bool>();

	/// <summary>
	/// Number of slots to reveal when not revealing all
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_numCards = 1;

	/// <summary>
	/// Reveal the nearest slots first, else random ones
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_sort = new BBParameter<bool>();

	/// <summary>
	/// Check for connected path
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_checkPath = new BBParameter<bool>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_moveCamera = true;

	/// <summary>
	/// Condition the revealed slots need to match
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public ConditionTask m_condition;

	[SerializeField]
	[HideInInspector]
	public BBParameter<List<CardLink>> m_bbRevealedCards = new BBParameter<List<CardLink>>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_triggerOnMapRevealEvent = true;

	#endregion // Variables

	#region Methods

	protected override void OnExecute()
	{
		Map map = Map.Instance;
		MapLayoutSlot slot = map.LastSelectedSlot;
		List<MapLayoutSlot> slots = new List<MapLayoutSlot>();
		Dictionary<MapLayoutSlot, int> distances = new Dictionary<MapLayoutSlot, int>();

		foreach ( MapLayoutSlot s in map.MapLayout.Slots )
		{
			if ( s.Cards.Count > 0 )
			{
				EncounterCard card = s.TopCard as EncounterCard;
				if ( card != null && !card.Revealed && s != slot )
				{
					// Paths are searched only when a path check or the distance sort needs them.
					// Otherwise distances stays empty, and the sort lambda that reads it never
					// runs.
					if ( m_checkPath.value || m_sort.value )
					{
						SimplePath path = map.FindActionablePath( slot.SimplePathNode, s.SimplePathNode );
						if ( m_checkPath.value && !path.Successful )
						{
							continue;
						}
						// A slot kept without a path check but with no path gets int.MaxValue, so
						// it sorts last. For example, distances 3, MaxValue and 1 order as 1, 3,
						// MaxValue.
						distances[s] = path.Successful ? path.Distance : int.MaxValue;
					}

					if ( m_condition != null && !m_condition.CheckCondition( agent: Agent.Make( s ), blackboard: blackboard, nestedBlackboards: nestedBlackboards ) )
					{
						continue;
					}

					slots.Add( s );
				}
			}
		}

		if ( !m_all.value )
		{
			if ( m_sort.value )
			{
				slots.Sort( ( a, b ) => distances[a].CompareTo( distances[b] ) );
			}
			else
			{
				slots.Shuffle();
			}

			// Trims to the first m_numCards. Five candidates with m_numCards 2 keep the two
			// nearest, or two random ones.
			if ( slots.Count > m_numCards.value )
			{
				slots.RemoveRange( m_numCards.value, slots.Count - m_numCards.value );
			}
		}

		// With no candidates the UI is skipped, but OnRevealed still runs, so a bound blackboard
		// list is set to empty and the action ends.
		if ( slots.Count == 0 )
		{
			OnRevealed( new List<Card>() );
			return;
		}

		UI2D.Instance.RevealMapLayoutSlots.Reveal( slots, m_moveCamera.value, m_triggerOnMapRevealEvent.value, OnRevealed );
	}

	private void OnRevealed( IEnumerable<Card> a_cards )
	{
		// The card list is written only when the blackboard variable is bound; the action ends
		// either way.
		if ( !m_bbRevealedCards.isNone )
		{
			List<CardLink> links = new List<CardLink>();
			foreach ( Card card in a_cards )
			{
				links.Add( new CardLink( card ) );
			}
			m_bbRevealedCards.value = links;
		}

		EndAction();
	}

	#endregion // Methods

	protected override string info
	{
		get { return m_all.value ? "Reveal Map" : "Reveal " + m_numCards + " Map Cards"; }
	}
}
