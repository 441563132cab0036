/*
 * Builds each dungeon level's grid of slots, deals cards into them and runs the loop that moves
 * the player counter and plays encounters. A new level goes through CreateLayout, then an optional
 * walk to the entry, then FillLayout, which gathers FillData from several sources before
 * ApplyFillData deals it all. Selecting a slot calls EngageSlot, which repeatedly re-enters
 * EngageSlot_Action through OnEngageComplete: pre-move spices, movement, post-move spices, then
 * the encounter card, until nothing continues and Focus hands control back. Shared state covers
 * LastSelectedSlot, PreviousSlot, the engaged card and spice lists and the visibility range, which
 * Save and Load persist along with slot indices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Map : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so the most recently woken Map is the one Instance
	/// returns.
	/// </summary>
	private static Map m_instance;

	/// <summary>
	/// Searched by GetCounterForGender; the first entry whose Gender matches wins, and
	/// m_playerCounterPrefab below is used when none match.
	/// </summary>
	[SerializeField] private PlayerCounter.GenderCounterPrefab[] m_playerCounterPrefabs;
	[SerializeField] private PlayerCounter m_playerCounterPrefab;
	[SerializeField] private SimplePathFinder m_pathfinder;
	[SerializeField] private Transform m_layoutLocation;
	[SerializeField] private Transform m_playerCounterStartPos;
	[SerializeField] private MapLayoutSlot m_mapLayoutSlotPrefab;
	[SerializeField] private StringLink m_mapButtonText;
	[SerializeField] private StringLink m_mapButtonBackText;
	[SerializeField] private StringLink m_campfireText;
	[SerializeField] private MapDiscard m_mapDiscard;

	/// <summary>
	/// Replaced by CreateLayout for every level, and set to null once DiscardMapLayout has
	/// destroyed the layout object.
	/// </summary>
	private MapLayout m_mapLayout;
	/// <summary>
	/// Backing field for LastSelectedSlot; while it is null the property reports the layout's entry
	/// slot instead.
	/// </summary>
	private MapLayoutSlot m_lastSelectedSlot;
	private MapLayoutSlot m_previousSlot;
	private MapLayoutSlot m_movingToSlot;
	private UISelectableGroup m_selectableGroup;
	private PlayerCounter m_playerCounter;
	private bool m_complete;
	/// <summary>
	/// Slot whose encounter card is being played. It is null between encounters, and the campfire
	/// activation passes a null slot.
	/// </summary>
	private MapLayoutSlot m_activeEncounterSlot;
	private bool m_anecdotePlayed;
	/// <summary>
	/// Path distance from LastSelectedSlot within which slots are shown. With -1,
	/// IsSlotInVisbilityRange compares -1 with -1, so every slot is shown. Saved and loaded with
	/// the map, and Reset returns it to -1.
	/// </summary>
	[SerializeField] private int m_visibilityRange = -1;	
	/// <summary>
	/// Encounter cards and spices already handled in the current engage chain. Because the chain
	/// re-enters EngageSlot_Action for the same slot several times, these lists stop a card or
	/// spice from firing twice; EngageSlot and OpenCampfire reset them.
	/// </summary>
	private List<EncounterCard> m_engagedEncounterCards = new List<EncounterCard>();
	private List<Spice> m_engagedSpices = new List<Spice>();

	public static Map Instance
	{
		get { return m_instance; }
	}

	public MapLayout MapLayout
	{
		get { return m_mapLayout; }
	}

	public UISelectableGroup SelectableGroup
	{
		get { return m_selectableGroup; }
	}

	public PlayerCounter PlayerCounter
	{
		get { return m_playerCounter; }
	}

	public bool Complete
	{
		get { return m_complete; }
        set { m_complete = value; }
	}

    public MapLayoutSlot MapLayoutSlotPrefab
	{
		get { return m_mapLayoutSlotPrefab; }
	}

	public MapLayoutSlot PreviousSlot
	{
		get { return m_previousSlot; }
		set { m_previousSlot = value; }
	}

	public MapLayoutSlot MovingToSlot
	{
		get { return m_movingToSlot; }
	}

    public bool AnecdotePlayed
	{
		get { return m_anecdotePlayed; }
		set { m_anecdotePlayed = value; }
	}

	public MapLayoutSlot ActiveEncounterSlot
	{
		get { return m_activeEncounterSlot; }
	}

	/// <summary>
	/// Invoked by GetExitFillData with the exit card after it is marked and before it is queued for
	/// dealing.
	/// </summary>
	public Card.CardDelegate OnFillExitSlot;

	public SimplePathFinder PathFinder
	{
		get { return m_pathfinder; }
	}

	public MapLayoutSlot LastSelectedSlot
	{
		// Falling back to the entry gives navigation and visibility a starting point before the
		// player has moved.
		get
		{
			if( m_lastSelectedSlot != null )
			{
				return m_lastSelectedSlot;
			}
			else if( MapLayout != null )
			{
				return MapLayout.Entry;
			}
			else
			{
				return null;
			}
		}
		// Each assignment rebuilds directional navigation, because that navigation is centred on
		// this slot.
		set
		{
			m_lastSelectedSlot = value;
			RefreshSelectables();
		}
	}

	void Awake()
	{
		m_instance = this;
		// The UISelectableGroup must sit on the same GameObject; OnFocus then drives the nav bar
		// buttons and card highlights.
		m_selectableGroup = GetComponent<UISelectableGroup>();
		m_selectableGroup.OnFocus += OnFocus;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	/// <summary>
	/// Stores deck and counter progress and stores slots as indices into the layout. A null
	/// current, previous or exit slot leaves that index at the MapData default.
	/// </summary>
	public Fentera.Data.MapData Save()
	{
		Fentera.Data.MapData data = new Fentera.Data.MapData();	
		data.MapDeck = DeckManager.Instance.MapDeck.Save();

		data.LevelMoveCounter = PlayerCounter.LevelMoveCounter;
		data.DungeonMoveCounter = PlayerCounter.DungeonMoveCounter;
		data.FalseSteps = PlayerCounter.FalseSteps;
		data.FalseStepCounter = PlayerCounter.FalseStepCounter;

		if( PlayerCounter.CurrentSlot != null )
		{
			// The global:: prefix is needed because inside this class MapLayout names the
			// property, not the type with the static helpers.
			data.CurrentSlotIndex = global::MapLayout.GetSlotIndex( MapLayout, PlayerCounter.CurrentSlot );
		}

		if( PreviousSlot != null )
		{
			data.PreviousSlotIndex = global::MapLayout.GetSlotIndex( MapLayout, PreviousSlot );
		}

		if( MapLayout.ExitSlot != null )
		{
			data.ExitSlotIndex = global::MapLayout.GetSlotIndex( MapLayout, MapLayout.ExitSlot );
		}

        data.AnecdotePlayed = this.AnecdotePlayed;
		data.VisibilityRange = m_visibilityRange;

        return data;
	}

	/// <summary>
	/// Order matters: the counter must exist before its state is loaded, and the layout is rebuilt
	/// from the level's layout data with saved cards instantiated before indices can be turned back
	/// into slots. A PreviousSlotIndex of -1 means there was no previous slot. The current and exit
	/// indices are resolved without that check.
	/// </summary>
	public void Load( Fentera.Data.MapData a_data )
	{
		DeckManager.Instance.MapDeck.Load( a_data.MapDeck );

		CreatePlayerCounter();

		CreateLayout( a_data, Challenge.Instance.Dungeon.CurrentLevel.MapLayoutData, true );

		MapLayoutSlot currentSlot = global::MapLayout.GetSlot( MapLayout, a_data.CurrentSlotIndex );
		MapLayoutSlot previousSlot = ( a_data.PreviousSlotIndex == -1 ) ? null : global::MapLayout.GetSlot( MapLayout, a_data.PreviousSlotIndex );
		MapLayoutSlot exitSlot = global::MapLayout.GetSlot( MapLayout, a_data.ExitSlotIndex );
	
		// The counter is placed directly on the saved slot instead of walking there.
		PlayerCounter.transform.position = currentSlot.transform.position;
		PlayerCounter.Load( a_data, currentSlot, previousSlot );
        PreviousSlot = previousSlot;

		// CreateLayout cleared the selection, so this restores it and rebuilds navigation around
		// the saved slot.
		LastSelectedSlot = currentSlot;
        
        MapLayout.ExitSlot = exitSlot;
        AnecdotePlayed = a_data.AnecdotePlayed;
        this.m_visibilityRange = a_data.VisibilityRange;
	}

    private PlayerCounter GetCounterForGender( PlayerGender a_gender )
	{
		for( int i = 0; i < m_playerCounterPrefabs.Length; i++ )
		{
			if( m_playerCounterPrefabs[i].Gender == a_gender )
			{
				return m_playerCounterPrefabs[i].Counter;
			}
		}
		return m_playerCounterPrefab;
	}

	/// <summary>
	/// The counter spawns at the start marker as a child of the map. Each completed move then
	/// reaches OnPlayerCounterMoved, which refreshes visibility.
	/// </summary>
	public void CreatePlayerCounter()
	{
		PlayerCounter counterPrefab = GetCounterForGender( Player.Instance.Customisation.Gender );

		PlayerCounter counter = GameObject.Instantiate( counterPrefab ) as PlayerCounter;
		counter.transform.parent = transform;
		counter.transform.position = m_playerCounterStartPos.position;
		counter.transform.rotation = m_playerCounterStartPos.rotation;
		counter.OnMoveComplete += OnPlayerCounterMoved;

		m_playerCounter = counter;
	}

	/// <summary>
	/// The counter is only swapped when the customised gender differs from the current one. Clone
	/// copies state into the new instance, and the move handler is moved from the old counter to
	/// the new one before the old object is destroyed.
	/// </summary>
	public void RefreshPlayerCounter()
	{
		if( PlayerCounter.Gender != Player.Instance.Customisation.Gender )
		{
			PlayerCounter counterPrefab = GetCounterForGender( Player.Instance.Customisation.Gender );

			PlayerCounter counter = GameObject.Instantiate( counterPrefab ) as PlayerCounter;
			PlayerCounter.Clone( ref counter );
			PlayerCounter.OnMoveComplete -= OnPlayerCounterMoved;
			GameObject.Destroy( PlayerCounter.gameObject );
			m_playerCounter = counter;
			PlayerCounter.OnMoveComplete += OnPlayerCounterMoved;
		}
	}

	/// <summary>
	/// Clears per-run state for a new dungeon. An existing counter is reused, or swapped when the
	/// gender changed, and a counter is only created when none exists yet.
	/// </summary>
	public void Reset()
	{
		m_activeEncounterSlot = null;
		LastSelectedSlot = null;
		m_anecdotePlayed = false;
		m_visibilityRange = -1;

		if( PlayerCounter != null )
		{
			RefreshPlayerCounter();
			PlayerCounter.OnDungeonReset();
		}
		else
		{
			CreatePlayerCounter();
		}
	}

	/// <summary>
	/// Coroutine for entering a level. Complete is cleared here and not set again in this code. The
	/// layout is built without instantiating cards because FillLayout deals them. Each nested
	/// routine is pumped through QuickCoroutine.Process with a_quick, and its current value is
	/// yielded until it stops.
	/// </summary>
	public IEnumerator CreateNextMapLayout( Dungeon a_dungeon, bool a_quick, System.Action a_callback = null )
	{
		Complete = false;

		CreateLayout( null, a_dungeon.CurrentLevel.MapLayoutData, false );

		bool firstLevel = a_dungeon.LevelIndex == 0;

		// On the first level the counter is not walked to the entry here; the entrance card is
		// dealt into the entry instead.
		if( !firstLevel )
		{
			IEnumerator enterPlayer = EnterPlayer( a_quick );
			while( QuickCoroutine.Process( enterPlayer, a_quick ) )
			{
				yield return enterPlayer.Current;
			}
		}	

		IEnumerator fillLayout = FillLayout( a_dungeon, m_mapLayout, a_quick );
		while( QuickCoroutine.Process( fillLayout, a_quick ) )
		{
			yield return fillLayout.Current;
		}

		Voice voice = Voice.Instance;
		voice.OnNewLevel();

		if( !a_quick )
		{
			// In quick mode no voice lines are posted. Otherwise the wall line only plays for
			// scored challenges whose layout has walls, and it comes before the generic new-map
			// line.
			if( Challenge.Instance.IsScored && MapLayout.HasWalls())
			{
				voice.PostTrigger( Voice.Trigger.WallLayout );
			}
			voice.PostTrigger( Voice.Trigger.NewMap );
		}

		// Cleared after the fill so the new level's encounter history starts empty.
		Encounter.LevelEncounterHistory.Clear();			

		if( a_callback != null )
		{
			a_callback();
		}
	}

	/// <summary>
	/// Runs the same walk to the entry that CreateNextMapLayout performs on later levels.
	/// </summary>
	public IEnumerator MovePlayerToStart( bool a_quick )
	{
		IEnumerator enterPlayer = EnterPlayer( a_quick );
		while( QuickCoroutine.Process( enterPlayer, a_quick ) )
		{
			yield return enterPlayer.Current;
		}
	}

	/// <summary>
	/// Builds a fresh MapLayout object under the map at the layout marker. m_mapLayout is assigned
	/// before Load runs. Afterwards the selection is reset to the entry fallback, and the
	/// pathfinder nodes are rebuilt from the new layout, which also rebuilds selectables.
	/// </summary>
	public void CreateLayout( Fentera.Data.MapData a_mapData, Fentera.Data.MapLayoutData a_mapLayoutData, bool a_instantiateCards )
	{
		GameObject layoutObject = new GameObject( "MapLayout" );
		MapLayout mapLayout = layoutObject.AddComponent<MapLayout>();
		mapLayout.transform.parent = transform;
		mapLayout.transform.localScale = Vector3.one;
		mapLayout.transform.position = m_layoutLocation.position;
		mapLayout.transform.rotation = m_layoutLocation.rotation;

		m_mapLayout = mapLayout;
		mapLayout.Load( a_mapLayoutData, a_mapData, a_instantiateCards );
		
		LastSelectedSlot = null;

		RefreshPathfinderNodes();
	}
	
	/// <summary>
	/// Collects the empty slots and reserves the entry and exit. It then gathers FillData in
	/// priority order: prefilled slots, level deck cards, the entrance card, the exit card, and
	/// encounter deck draws for whatever is left. Each step removes the slots it uses from
	/// remainingSlots, so earlier sources win. Everything is dealt at once, and then the slots are
	/// updated.
	/// </summary>
	public IEnumerator FillLayout( Dungeon a_dungeon, MapLayout a_mapLayout, bool a_quick )
	{
		List<MapLayoutSlot> remainingSlots = new List<MapLayoutSlot>();
		// Walking backwards leaves remainingSlots in reverse layout order. The later backward
		// passes over it therefore visit slots in layout order.
		for( int i = a_mapLayout.Slots.Count - 1; i >= 0 ; i-- )
		{
			MapLayoutSlot slot = a_mapLayout.Slots[i];
			if( slot.Cards.Count == 0 )
			{
				remainingSlots.Add( slot );
			}
		}

		MapLayoutSlot entrySlot = a_mapLayout.Entry;
		// The entry is taken out of the pool so no random fill can land on it.
		remainingSlots.RemoveRef( entrySlot );

		// An entry that allows Transition doubles as the exit, and no exit card is dealt later
		// because the exit check excludes the entry. Otherwise a random transition slot is chosen
		// only when the level has an exit card prefab; if no remaining slot allows Transition,
		// ExitSlot is not assigned here.
		if( ( entrySlot.AllowedCategories & MapLayoutSlot.Category.Transition) != 0 )
		{
			a_mapLayout.ExitSlot = entrySlot;
		}
		else if( a_dungeon.CurrentLevel.ExitCardPrefab != null )
		{
			IEnumerable<MapLayoutSlot> transitionSlotsEnumerator =
				remainingSlots.Where( s => (s.AllowedCategories & MapLayoutSlot.Category.Transition) != 0 );
			if( transitionSlotsEnumerator.Any() )
			{
				// Random.Range with ints excludes the upper bound. For example, 3 candidate slots
				// give an index of 0, 1 or 2.
				int index = UnityEngine.Random.Range( 0, transitionSlotsEnumerator.Count() );
				a_mapLayout.ExitSlot = transitionSlotsEnumerator.ElementAt( index );
				remainingSlots.RemoveRef( a_mapLayout.ExitSlot );
			}
		}

		if( !a_quick )
		{
			CardTable.Instance.Prop.TriggerEffect( "fill_map_start" );
		}

		List<FillData> fillData = new List<FillData>();
		GetPrefillData( fillData, remainingSlots, a_dungeon.MarkPrefillMapCards );

		GetDungeonLevelCardsFillData( fillData, remainingSlots, a_dungeon );

		// The entrance card is only dealt on the first level, and only into an entry that is still
		// empty.
		if( a_dungeon.LevelIndex == 0 && entrySlot.Cards.Count == 0 )
		{
			GetEntryFillData( fillData, entrySlot, a_dungeon.EntranceCardPrefab );
		}

		if( a_mapLayout.ExitSlot != null && a_mapLayout.ExitSlot != entrySlot && a_dungeon.CurrentLevel.ExitCardPrefab != null )
		{
			GetExitFillData( fillData, a_mapLayout.ExitSlot, a_dungeon.CurrentLevel.ExitCardPrefab );
		}

		GetEncounterFillData( fillData, remainingSlots, a_dungeon );
		
		IEnumerator applyFillData = ApplyFillData( fillData, a_quick );
		while( QuickCoroutine.Process( applyFillData, a_quick ) )
		{
			// ApplyFillData itself only yields null, so yielding null here keeps its
			// frame-by-frame pacing.
			yield return null;
		}

		if( !a_quick )
		{
			CardTable.Instance.Prop.TriggerEffect( "fill_map_stop" );
		}

		// From the second level on, the entry counts as the active encounter slot after filling;
		// the first level leaves the field as it was.
		if( a_dungeon.LevelIndex > 0 )
		{
			m_activeEncounterSlot = MapLayout.Entry;
		}
		UpdateSlots();
	}

	/// <summary>
	/// Before dealing into a slot that is out of visibility range, that slot is hidden. All deals
	/// are started at once; quick mode zeroes their timing and does not wait. Otherwise the deals
	/// are awaited in list order, and since they run together, the loop ends when the slowest one
	/// is done.
	/// </summary>
	private IEnumerator ApplyFillData( IEnumerable<FillData> a_fillData, bool a_quick )
	{
		List<CardBatchDeal> deals = new List<CardBatchDeal>();

		foreach( FillData fillData in a_fillData )
		{
			CardBatchDeal deal = null;

			if( !IsSlotInVisbilityRange( fillData.Slot ) )
			{
				MapLayout.HideSlot( fillData.Slot );
			}
			
			CardBatchDeal.Data data = new CardBatchDeal.Data
			{
				Cards = fillData.Cards, ToContainer = fillData.Slot
			};

			if( a_quick )
			{
				data.Interval = 0f;
				data.Duration = 0f;
			}

			deal = Card.Deal( data );
			deals.Add( deal );
		}

		if( !a_quick )
		{
			for( int i = 0 ; i < deals.Count ; i ++ )
			{
				CardBatchDeal deal = deals[i];
				while( deal != null && !deal.Done )
				{
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Creates a card for each prefill entry with a non-empty Id. Each card gets a new GUID
	/// instance id, is flagged as instantiated on demand and is darkened according to Complete. The
	/// slot leaves the pool only if at least one card was made, so a prefill whose ids are all
	/// empty leaves the slot for later fills. Iterating backwards keeps RemoveAt(i) from shifting
	/// slots that have not been visited yet.
	/// </summary>
	private void GetPrefillData( List<FillData> a_fillData, List<MapLayoutSlot> a_remainingSlots, bool a_markCards )
	{
		for( int i = a_remainingSlots.Count -1; i >= 0 ; i-- )
		{
			MapLayoutSlot slot = a_remainingSlots[i];
			if( slot.PrefillData != null )
			{
				FillData fill = new FillData( slot );

				foreach( Fentera.Data.CardData data in slot.PrefillData.CardData )
				{
					if( !string.IsNullOrEmpty( data.Id ) )
					{
						EncounterCard card = Card.Create( data, DeckManager.Instance.EncounterDeck, true ) as EncounterCard;
						card.CardData.InstanceId = Guid.NewGuid().ToString();
						card.CardData.InstantiatedOnDemand = true;
						card.Darken( card.Complete );
						if( a_markCards )
						{
							card.SetMark( CardManager.Instance.DealerCardMark );
						}
						fill.Cards.Add( card );
					}
				}

				if( fill.Cards.Count > 0 )
				{
					a_remainingSlots.RemoveAt( i );
					a_fillData.Add( fill );
				}
			}
		}
	}
	
	/// <summary>
	/// A fresh entrance card is always created from the prefab and dealer-marked.
	/// </summary>
	private void GetEntryFillData( List<FillData> a_fillData, MapLayoutSlot a_slot, EncounterCard a_entryCardPrefab )
	{
		var card = Card.Create( a_entryCardPrefab, DeckManager.Instance.EncounterDeck, true, null ) as EncounterCard;
		card.CardData.InstantiatedOnDemand = true;
		card.SetMark( CardManager.Instance.DealerCardMark );

		FillData fill = new FillData( a_slot );
		fill.Cards.Add( card );
		a_fillData.Add( fill );
	}
	
	/// <summary>
	/// An exit card already in the encounter deck is reused when its CardData.Id matches, and one
	/// is created only if none is found. In either case it is flagged as the advancement card and
	/// dealer-marked.
	/// </summary>
	private void GetExitFillData( List<FillData> a_fillData, MapLayoutSlot a_slot, EncounterCard a_exitCardPrefab )
	{
		EncounterCard card = DeckManager.Instance.EncounterDeck.Cards.FirstOrDefault( c => c.CardData.Id == a_exitCardPrefab.CardData.Id ) as EncounterCard;
		if( card == null )
		{
			card = Card.Create( a_exitCardPrefab, DeckManager.Instance.EncounterDeck, true, null ) as EncounterCard;
			card.CardData.InstantiatedOnDemand = true;
		}

		card.IsAdvancementCard = true;
		card.SetMark( CardManager.Instance.DealerCardMark );

		if( OnFillExitSlot != null )
		{
			OnFillExitSlot( card );
		}

		FillData fill = new FillData( a_slot );
		fill.Cards.Add( card );
		a_fillData.Add( fill );
	}
	
	/// <summary>
	/// For each level deck configured for the current level index, the cards are placed in order,
	/// one per randomly chosen remaining slot, and each used slot is removed. Placement stops when
	/// slots run out, so extra cards are never created. For example, 2 cards and 5 slots fill 2
	/// random slots and leave 3. Several deck entries with the same level index each run.
	/// </summary>
	private void GetDungeonLevelCardsFillData( List<FillData> a_fillData, List<MapLayoutSlot> a_remainingSlots, Dungeon a_dungeon )
	{
		if( a_dungeon.LevelDecksConfig != null )
		{
			for( int i = 0 ; i < a_dungeon.LevelDecksConfig.Decks.Count ; i ++ )
			{
				DungeonLevelDeck deck = a_dungeon.LevelDecksConfig.Decks[i];
				if( deck.LevelIndex == a_dungeon.LevelIndex )
				{
					List<Card> shufflePrefabs = new List<Card>( deck.GetCards() );

					for( int j = 0 ; a_remainingSlots.Count > 0 && j < shufflePrefabs.Count ; j ++ )
					{
						int slotIndex = UnityEngine.Random.Range( 0, a_remainingSlots.Count );
						FillData fill = new FillData( a_remainingSlots[slotIndex] );
						Card card = Card.Create( shufflePrefabs[j], DeckManager.Instance.EncounterDeck, false, null );
						card.SetMark( CardManager.Instance.DealerCardMark );
						fill.Cards.Add( card );

						a_remainingSlots.RemoveAt( slotIndex );
						a_fillData.Add( fill );
					}
				}
			}
		}
	}

	private void GetEncounterFillData( List<FillData> a_fillData, List<MapLayoutSlot> a_remainingSlots, Dungeon a_dungeon )
	{
		//Track cards already in use as part of the filling process
		List<Card> usedCards = new List<Card>();
		// Seeding the list with every card placed so far stops a card from an earlier step, such
		// as an exit card taken from the encounter deck, from being drawn again.
		for( int i = 0 ; i < a_fillData.Count ; i ++ )
		{
			FillData fill = a_fillData[i];

			for( int j = 0 ; j < fill.Cards.Count ; j ++ )
			{
				Card card = fill.Cards[j];
				usedCards.Add( card );
			}
		}

		//Get a card from the deck for each remaining slot
		for( int i = a_remainingSlots.Count -1; i >= 0 ; i-- )
		{
			MapLayoutSlot slot = a_remainingSlots[i];

			// The filter is evaluated per slot, so the slot's Unmarked category affects which
			// cards qualify. A slot stays empty when the draw returns no EncounterCard.
			DrawCardInfo reference = CardContainer.GetCard( DeckManager.Instance.EncounterDeck,
				c => CanUseEncounterCard( c, usedCards, slot, a_dungeon ), true, true, false );

			EncounterCard card = reference.Card as EncounterCard;
			if( card != null )
			{
				Debug.Log( string.Format(
                    "Card {0} Slot {1}", DeckManager.Instance.EncounterDeck.Cards.IndexOf( card ), global::MapLayout.GetSlotIndex( MapLayout, slot ) ) );
				
    			usedCards.Add( card );
				// The drawn card is added to usedCards before the next slot, so one draw cannot
				// fill two slots; its state is reset before it is dealt again.
				card.ResetState();
				a_remainingSlots.RemoveAt( i );

				FillData fill = new FillData( slot );
				fill.Cards.Add( card );
				a_fillData.Add( fill );
			}
		}
	}

	/// <summary>
	/// Rejects a card that is not an EncounterCard or is already used, checked by reference. It
	/// also rejects a marked card for a slot that allows Unmarked, and a marked card sitting in a
	/// discard container when the dungeon forbids reusing dealer-marked cards.
	/// </summary>
	private bool CanUseEncounterCard( Card a_card, List<Card> a_usedCards, MapLayoutSlot a_slot, Dungeon a_dungeon )
	{
		EncounterCard card = a_card as EncounterCard;
		if( card == null )
		{
			return false;
		}
		
		if( a_usedCards.ContainsRef( card ) )
		{
			return false;
		}

		bool slotAllowsUnmarked = ( a_slot.AllowedCategories & MapLayoutSlot.Category.Unmarked ) != 0;
		if( slotAllowsUnmarked && card.Mark != null )
		{
			return false;
		}

		if( a_dungeon.DontReuseDealerMarkedCards && card.Mark != null && DeckManager.Instance.IsDiscardContainer( card.Container ) )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Re-adds every slot to the group and rewires its hover handler (removed first so it is never
	/// added twice) and its select action. All explicit links are then cleared, and only the
	/// selected slot and its four grid neighbours are linked. Grid y grows downward, so up is
	/// GridPosition minus Vector2.up. With the selected slot at (2,3), the left slot (1,3) links
	/// right to (3,3), up to (2,2) and down to (2,4); each neighbour links to the other neighbours,
	/// not back to the centre.
	/// </summary>
	public void RefreshSelectables()
	{
		m_selectableGroup.Clear( false );

		if( LastSelectedSlot != null )
		{
			MapLayoutSlot left = MapLayout.GetSlot( LastSelectedSlot.GridPosition - Vector2.right );
			MapLayoutSlot right = MapLayout.GetSlot( LastSelectedSlot.GridPosition + Vector2.right );
			MapLayoutSlot up = MapLayout.GetSlot( LastSelectedSlot.GridPosition - Vector2.up );
			MapLayoutSlot down = MapLayout.GetSlot( LastSelectedSlot.GridPosition + Vector2.up );

			foreach( MapLayoutSlot slot in MapLayout.Slots )
			{
				m_selectableGroup.Add( slot.Selectable );
				slot.Selectable.OnHoverEvent -= OnSlotHovered;
				slot.Selectable.OnHoverEvent += OnSlotHovered;
				slot.Selectable.SelectAction = OnSlotSelected;
				slot.Selectable.selectOnLeft = null;
				slot.Selectable.selectOnRight = null;
				slot.Selectable.selectOnUp = null;
				slot.Selectable.selectOnDown = null;

				if( slot == LastSelectedSlot )
				{
					if( left != null ) slot.Selectable.selectOnLeft = left.Selectable;
					if( right != null ) slot.Selectable.selectOnRight = right.Selectable;
					if( up != null ) slot.Selectable.selectOnUp = up.Selectable;
					if( down != null ) slot.Selectable.selectOnDown = down.Selectable;
				}
				else if( slot == left )
				{
					if( right != null ) slot.Selectable.selectOnRight = right.Selectable;
					if( up != null ) slot.Selectable.selectOnUp = up.Selectable;
					if( down != null ) slot.Selectable.selectOnDown = down.Selectable;
				}
				else if( slot == right )
				{
					if( left != null ) slot.Selectable.selectOnLeft = left.Selectable;
					if( up != null ) slot.Selectable.selectOnUp = up.Selectable;
					if( down != null ) slot.Selectable.selectOnDown = down.Selectable;
				}
				else if( slot == up )
				{
					if( left != null ) slot.Selectable.selectOnLeft = left.Selectable;
					if( right != null ) slot.Selectable.selectOnRight = right.Selectable;
					if( down != null ) slot.Selectable.selectOnDown = down.Selectable;
				}
				else if( slot == down )
				{
					if( left != null ) slot.Selectable.selectOnLeft = left.Selectable;
					if( right != null ) slot.Selectable.selectOnRight = right.Selectable;
					if( up != null ) slot.Selectable.selectOnUp = up.Selectable;
				}
			}
		}
	}

	/// <summary>
	/// In quick mode the move is started but not awaited.
	/// </summary>
	private IEnumerator EnterPlayer( bool a_quick )
	{
		PlayerCounter.MoveTo( MapLayout.Entry, false, null, false );
		if( !a_quick )
		{
			yield return StartCoroutine( PlayerCounter.WaitForMove() );
		}
	}

	/// <summary>
	/// Entry point for a player-chosen slot: the engaged lists are emptied so the new chain starts
	/// fresh.
	/// </summary>
	public void EngageSlot( MapLayoutSlot a_slot )
	{
		m_engagedEncounterCards.Clear();
		m_engagedSpices.Clear();
		EngageSlot_Action( a_slot, null );
	}

	/// <summary>
	/// One step of the engage chain. Each stage that hands off asynchronous work returns at once,
	/// and its completion ends in OnEngageComplete, which calls this method again for the slot the
	/// counter occupies. Passing m_engagedSpices to GetSpices excludes spices that already fired,
	/// so each pass moves on to the next stage.
	/// </summary>
	private void EngageSlot_Action( MapLayoutSlot a_slot, MapLayoutSlot a_lastActiveEncounterSlot )
	{
		m_movingToSlot = a_slot;

		//Preserve start slot so we may determine if an applied spice has moved the player
		MapLayoutSlot fromSlot = m_playerCounter.CurrentSlot;

		//Pre Move Spices
		List<Spice> spices = a_slot.GetSpices( Spice.ActivationTriggerType.PreMove, m_engagedSpices );
		if( spices.Count > 0 )
		{
			EngageSlot_ApplySpices( a_slot, fromSlot, a_lastActiveEncounterSlot, spices, m_engagedSpices );
			return;
		}

		//Dirty hack, it's possible for a tutor to set last selected slot to null for some reason
		if( a_lastActiveEncounterSlot != null && a_lastActiveEncounterSlot != a_slot )
		{
			PreviousSlot = a_lastActiveEncounterSlot;
		}
		else if( LastSelectedSlot != a_slot )
		{
			PreviousSlot = LastSelectedSlot;
		}
		LastSelectedSlot = a_slot;

		EncounterCard card = a_slot.TopCard as EncounterCard;		
		// The debug cheat forces completed slots to count as fresh again.
		bool slotIsComplete = a_slot.IsComplete;
		if( DebugMenu_Cheats.RunCompletedEncounters )
		{
			slotIsComplete = false;
		}

		//Only encounter this card if we've not engaged it already			
		bool encounterCard = !slotIsComplete && ( card != null && !m_engagedEncounterCards.Contains( card ) );

		//Only advance the counter if we're not at the desired slot
		if( m_playerCounter.transform.position != a_slot.transform.position )
		{
			EngageSlot_Move( a_slot, a_lastActiveEncounterSlot, encounterCard );
			return;
		}

		//Post Move Spices
		spices = a_slot.GetSpices( Spice.ActivationTriggerType.PostMove, m_engagedSpices );
		if( spices.Count > 0 )
		{
			EngageSlot_ApplySpices( a_slot, fromSlot, a_lastActiveEncounterSlot, spices, m_engagedSpices );
			return;
		}

		//If we're here, we've found our encounter card and moved to it
		EngageSlot_ActivateEncounterCard( a_slot, a_lastActiveEncounterSlot, card, encounterCard );
	}
	
	/// <summary>
	/// On success, OnApplySpices continues the chain from wherever the spices left the counter. On
	/// failure only the moving-to slot is updated, and this code does not refocus.
	/// </summary>
	private void EngageSlot_ApplySpices( MapLayoutSlot a_slot, MapLayoutSlot a_fromSlot, MapLayoutSlot a_lastActiveEncounterSlot, List<Spice> a_spices, List<Spice> a_engagedSpices )
    {
        Action<bool> onSpiceApplied = ( bool c ) =>
		{
			OnApplySpices( a_fromSlot, c, a_lastActiveEncounterSlot );
		};
		Action onSpiceFail = () =>
		{
			OnFailSpices( a_fromSlot );
		};
		a_slot.ApplySpices( a_spices, onSpiceApplied, onSpiceFail, a_engagedSpices );
	}

	private void EngageSlot_Move( MapLayoutSlot a_slot, MapLayoutSlot a_lastActiveEncounterSlot, bool a_engageEncounterCard )
	{
		//First play the char speaking animation..
		if( a_engageEncounterCard )
		{
			Dealer.Instance.PlayAnimation( Dealer.Animation.SelectEncounter, null );
		}

		//Move the explorer
		PlayerCounter.TravelTo( a_slot, true, () =>
		{
			OnEngageComplete( true, a_slot, a_lastActiveEncounterSlot );
		} );
	}
	
	private void EngageSlot_ActivateEncounterCard( MapLayoutSlot a_slot, MapLayoutSlot a_lastActiveEncounterSlot, EncounterCard a_encounterCard, bool a_engageEncounterCard )
	{
		// While FalseStepCounter is non-zero the slot's encounter card is not engaged.
		a_engageEncounterCard = a_engageEncounterCard && PlayerCounter.FalseStepCounter == 0;

		if( a_engageEncounterCard )
		{
			// When the encounter is at the slot that was last active, no walk played the
			// animation, so it plays here.
			if( a_lastActiveEncounterSlot == a_slot )
			{
				Dealer.Instance.PlayAnimation( Dealer.Animation.SelectEncounter, null );
			}
		}
		EngageSlot_TryEngageEncounterCard( a_slot, a_encounterCard, a_engageEncounterCard );
	}

	/// <summary>
	/// If a spice moved the counter off the starting slot, the moving-to slot follows the counter.
	/// </summary>
	private void UpdateMovingToSlot( MapLayoutSlot a_fromSlot )
	{
		if( PlayerCounter.CurrentSlot != a_fromSlot )
		{
			m_movingToSlot = PlayerCounter.CurrentSlot;
		}
	}

	private void OnApplySpices( MapLayoutSlot a_fromSlot, bool a_contine, MapLayoutSlot a_lastActivatedEncounterSlot )
	{
		UpdateMovingToSlot( a_fromSlot );
		OnEngageComplete( a_contine, m_movingToSlot, a_lastActivatedEncounterSlot );
	}

	private void OnFailSpices( MapLayoutSlot a_fromSlot )
	{
		UpdateMovingToSlot( a_fromSlot );
	}

	/// <summary>
	/// Checks for starvation first; if the run ends, the callback unlocks the selection group.
	/// Otherwise it engages the slot's card, or failing that a queued encounter card, or ends the
	/// chain with Focus.
	/// </summary>
	private void EngageSlot_TryEngageEncounterCard( MapLayoutSlot a_slot, EncounterCard a_card, bool a_engage )
	{
		if( !Player.Instance.TryEndRun( PlayerDeathType.Starvation, () => { UISelection.UnlockGroup( SelectableGroup ); } ) )
		{
			if( a_engage )
			{
				RecordEncounterCardEngage( a_card );
				ActivateEncounterCard( a_slot, a_card, OnEngageComplete );
			}
			//If there's an encounter card in queue, take it out and activate it
			else if( Encounter.QueuedEncounterCards.Count > 0 )
			{
				EncounterCard queuedEncounterCard = Encounter.QueuedEncounterCards.Dequeue();
				RecordEncounterCardEngage( queuedEncounterCard );
				ActivateEncounterCard( a_slot, queuedEncounterCard, OnEngageComplete );
			}
			else
			{
				//Put the focus back
				Focus();
			}
		}
	}
	
	/// <summary>
	/// Remembers the slot as active for the duration of the card. When the card completes, two
	/// events are run in sequence before the callback fires.
	/// </summary>
	private void ActivateEncounterCard( MapLayoutSlot a_slot, EncounterCard a_card, Action<bool, MapLayoutSlot, MapLayoutSlot> a_callback )
	{
		a_card.PopHighlight( false );
		m_activeEncounterSlot = a_slot;
		Card.Activate( a_card, CardManager.Instance, ( c ) =>
		{
			OnActiveEncounterCardComplete_CardEventPostEncounterPreMap( c, ActiveEncounterSlot, a_callback );
		} );
	}
	
	/// <summary>
	/// The active slot is cleared before the wounds check. If the run ends, EngageSlot_Death
	/// unfocuses the map and the post-encounter events are not fired.
	/// </summary>
	private void OnActiveEncounterCardComplete_CardEventPostEncounterPreMap( Card a_card, MapLayoutSlot a_lastActivatedEncounterSlot, Action<bool, MapLayoutSlot, MapLayoutSlot> a_callback )
	{
		m_activeEncounterSlot = null;
		if( !Player.Instance.TryEndRun( PlayerDeathType.Wounds, EngageSlot_Death ) )
		{
			Fentera.EventManager.Trigger<Fentera.CardEventPostEncounterPreMap>( NodeCanvas.Framework.Agent.Make( a_card ), ( a ) =>
			{
				OnActiveEncounterCardComplete_ChallengePostEncounterPreMap( a_card, a_lastActivatedEncounterSlot, a_callback );
			} );
		}
	}

	private void OnActiveEncounterCardComplete_ChallengePostEncounterPreMap( Card a_card, MapLayoutSlot a_lastActivatedEncounterSlot, Action<bool, MapLayoutSlot, MapLayoutSlot> a_callback )
	{
		Fentera.EventManager.Trigger<Fentera.SimpleEventChallengePostEncounterPreMap>( NodeCanvas.Framework.Agent.Make( a_card ), ( a ) =>
		{
			OnActiveEncounterCardComplete_End( a_lastActivatedEncounterSlot, a_callback );
		} );
	}

	/// <summary>
	/// The callback gets continue=true and a null slot, so OnEngageComplete falls back to the
	/// counter's current slot and re-runs the chain. The recorded card will not fire again there.
	/// </summary>
	private void OnActiveEncounterCardComplete_End( MapLayoutSlot a_lastActivatedEncounterSlot, Action<bool, MapLayoutSlot, MapLayoutSlot> a_callback )
	{
		UpdateSlots();
		a_callback( true, null, a_lastActivatedEncounterSlot );
	}
	
	/// <summary>
	/// A false continue means the chain is finished, so the anecdote line may play and control
	/// returns to the player.
	/// </summary>
	private void OnEngageComplete( bool a_continue, MapLayoutSlot a_slot, MapLayoutSlot a_lastActivatedEncounterSlot )
	{
		if( a_continue )
		{
			MapLayoutSlot slot = a_slot ?? m_playerCounter.CurrentSlot;
			EngageSlot_Action( slot, a_lastActivatedEncounterSlot );
		}
		else
		{
			TryPostAnecdoteVoiceTrigger();
			Focus();
		}
	}

	private void EngageSlot_Death()
	{
		Unfocus();
	}

	/// <summary>
	/// Kept free of duplicates so each card is recorded once per chain.
	/// </summary>
	public void RecordEncounterCardEngage( EncounterCard a_encounterCard )
	{
		if( !m_engagedEncounterCards.Contains( a_encounterCard ) )
		{
			m_engagedEncounterCards.Add( a_encounterCard );
		}
	}

    /// <summary>
    /// Plays at most once until Reset or Load changes the flag. The line plays when both the level
    /// index and the counter's LevelMoveCounter reach the location from the dungeon size. For
    /// example, a location of level 1 and move 3 fires on level 2 once LevelMoveCounter is 3.
    /// </summary>
    private void TryPostAnecdoteVoiceTrigger()
    {
	    if( m_anecdotePlayed )
	    {
		    return;
	    }

		Dungeon dungeon = Challenge.Instance.Dungeon;
		int anecdoteLevel;
		int anecdoteDungeonMove;
		dungeon.Size.GetAnecdoteLocation( dungeon, out anecdoteLevel, out anecdoteDungeonMove );
		    
		if( dungeon.LevelIndex >= anecdoteLevel && m_playerCounter.LevelMoveCounter >= anecdoteDungeonMove )
		{
			m_anecdotePlayed = true;
			Voice.Instance.PostTrigger( Voice.Trigger.Anecdote );
		}
	}

	/// <summary>
	/// Runs at the end of every engage chain: slots are updated, debug history is optionally
	/// recorded, progress is saved and cards are asserted. Selection stays blocked until every map
	/// focus event handler has finished, and only then does FocusComplete hand input back.
	/// </summary>
	public void Focus()
	{
		UpdateSlots();

		if( DebugMenu_Profiles.EnableHistory )
		{
			DebugProfileHistory.SaveStep();
		}

		ProfileManager.Instance.SaveProgress();
		Card.AssertCards();

		UISelection.BlockSelection( SelectableGroup );

		Fentera.EventManager.Trigger<Fentera.SimpleEventOnMapFocus>( ( a ) =>
		{
			FocusComplete();
		} );
	}

	private void FocusComplete()
	{
		// The group is unlocked before TrySetGroup and locked again after it.
		UISelection.UnlockGroup( SelectableGroup );
		UISelection.TrySetGroup( SelectableGroup );
		UISelection.LockGroup( SelectableGroup );
	}

	private void Unfocus()
	{
		// The group is unlocked before blocking, so a later Focus can set it again.
		UISelection.UnlockGroup( SelectableGroup );
		UISelection.BlockSelection( SelectableGroup );
	}
	
	/// <summary>
	/// This does nothing while no layout exists, for example after a discard.
	/// </summary>
	private void UpdateSlots()
	{
		if( m_mapLayout != null )
		{
			foreach( MapLayoutSlot slot in m_mapLayout.Slots )
			{
				slot.UpdateSlot();
			}
			UpdateInitialSelection();	
		}
	}

	/// <summary>
	/// Among the slots the counter can move to, this picks the one with the smallest angle from the
	/// counter's facing-right direction. For example, a slot straight ahead on the right scores 0
	/// and beats one above at 90. When no slot is reachable, the default falls back to
	/// LastSelectedSlot.
	/// </summary>
	private void UpdateInitialSelection()
	{
		List<MapLayoutSlot> selectableSlots = new List<MapLayoutSlot>();
		foreach( MapLayoutSlot slot in m_mapLayout.Slots )
		{
			if( slot.CanMoveTo )
			{
				selectableSlots.Add( slot );
			}
		}

		MapLayoutSlot slotToSelect = null;
		{
			//Favour the first slot to our right
			float shortestAngle = float.MaxValue;
			for( int i = 0 ; i < selectableSlots.Count ; i ++ )
			{
				MapLayoutSlot slot = selectableSlots[i];
				Vector3 direction = ( slot.transform.position - PlayerCounter.transform.position ).normalized;
				float angle = ( PlayerCounter.Facing * Vector3.right ).QuickAngle( direction );
				if( slotToSelect == null || angle < shortestAngle )
				{
					slotToSelect = slot;
					shortestAngle = angle;
				}
			}
		}
		
		if( slotToSelect != null )
		{
			m_selectableGroup.DefaultSelectable = slotToSelect.Selectable;
		}
		else
		{
			m_selectableGroup.DefaultSelectable = LastSelectedSlot.Selectable;
		}
	}

	private void OnSlotHovered( UISelectable a_selectable, bool a_hovered )
	{
		// Any hover change refreshes every slot, not just the hovered one.
		foreach( MapLayoutSlot slot in m_mapLayout.Slots )
		{
			slot.UpdateSlot();
		}
	}

	private void OnSlotSelected( UISelectable a_selectable )
	{
		MapLayoutSlot slot = a_selectable.GetComponent<MapLayoutSlot>();
		// Reselecting the current slot, or selecting while an Encounter instance exists, is
		// ignored.
		if( slot != LastSelectedSlot && Encounter.Instance == null )
		{
			Unfocus();

			EngageSlot( slot );
		}
	}

	/// <summary>
	/// Walls are discarded first. A shuffled copy of the slots is then handed to MapDiscard, so the
	/// layout list itself stays in order. The layout is destroyed only when the discard animation
	/// reports completion.
	/// </summary>
	public void DiscardMapLayout( MapDiscard.DiscardData a_discardData, Action a_callback )
	{
		MapLayout.DiscardWalls();
		CardTable.Instance.Prop.TriggerEffect( "discard_map_start" );

		List<MapLayoutSlot> slots = new List<MapLayoutSlot>( MapLayout.Slots );
		slots.Shuffle();
		m_mapDiscard.Execute( slots, a_discardData, () => { DiscardMapLayout_Destroy( a_callback ); } );
	}

	private void DiscardMapLayout_Destroy( Action a_callback )
	{
		CardTable.Instance.Prop.TriggerEffect( "discard_map_stop" );

		GameObject.Destroy( m_mapLayout.gameObject );
		m_mapLayout = null;

		if( a_callback != null )
		{
			a_callback();
		}
	}

	private void OnPlayerCounterMoved( Action a_callback )
	{
		// The counter's completion callback is passed on so it runs after the visibility refresh.
		RefreshVisibility( a_callback );
	}

	/// <summary>
	/// On gaining focus, this sets the F3 map view button. It sets the F2 campfire button only when
	/// the challenge has a campfire card, access is not blocked and DisableCampfire is zero. The
	/// challenge's label and library replace the defaults when that label has a key. Top cards of
	/// selectable slots get a ghost highlight. On losing focus, every top card pops a highlight and
	/// both buttons are cleared.
	/// </summary>
	private void OnFocus( UISelectableGroup a_group, bool a_focus )
	{
		if( a_focus )
		{
			UI2D.Instance.PrimaryNavBar.SetF3Button(
				new NavBarButton.Data
				{
					Action = ( s ) => { View(); },
					Text = m_mapButtonText
				} );

			IStringLibraryReader campfireLabel = m_campfireText;
			StringLibrary campfireLibrary = UIManager.StringLibrary;

			Challenge challenge = Challenge.Instance;
			if( challenge != null )
			{
				if( challenge.CampfireCard != null && !challenge.BlockCampfireAccess && challenge.DisableCampfire == 0 )
				{
					if( challenge.CampfireLabel != null && challenge.CampfireLabel.HasKey )
					{
						campfireLabel = challenge.CampfireLabel;
						campfireLibrary = challenge.StringLibrary;
					}
					NavBarButton.Data campfireButtonData = new NavBarButton.Data
					{
						Action = ( s ) => { OpenCampfire(); },
						Text = campfireLabel,
						StringLibrary = campfireLibrary,
						Element = NavBarControl.NavElementTag.navbar_campfire
					};

					UI2D.Instance.PrimaryNavBar.SetF2Button( campfireButtonData );
				}
			}

			for( int i = 0 ; i < MapLayout.Slots.Count ; i ++ )
			{
				MapLayoutSlot slot = MapLayout.Slots[i];
				Card topCard = slot.TopCard;
				if( topCard != null && slot.Selectable.IsSelectable )
				{
					slot.TopCard.PushHighlight( Card.HighlightType.Ghost );
				}
			}
		}
		else
		{
			for( int i = 0 ; i < MapLayout.Slots.Count ; i ++ )
			{
				Card topCard = MapLayout.Slots[i].TopCard;
				if( topCard != null )
				{
					topCard.PopHighlight();
				}
			}

			UI2D.Instance.PrimaryNavBar.ClearF2Button();
			UI2D.Instance.PrimaryNavBar.ClearF3Button();
		}
	}

	/// <summary>
	/// Blocks map selection, pushes the map view menu and turns F3 into a back button. The reveal
	/// camera's movement starts at the counter's position, and the player's hand is hidden.
	/// </summary>
	public void View()
	{
		UISelection.BlockSelection( SelectableGroup );
		MenuManager.Instance.Push( MenuManager.Instance.MapViewMenu );
		UI2D.Instance.PrimaryNavBar.SetF3Button(
			new NavBarButton.Data
			{
				Action = ( s ) => { ReturnFromView(); },
				Text = m_mapButtonBackText
			} );
		UI2D.Instance.PrimaryNavBar.SetMoveControl( true );
		CardCamera.Instance.Add( CardCamera.Instance.RevealCamera );
		CardCamera.Instance.RevealCamera.EnableMovement( Instance.PlayerCounter.transform.position );
		DeckManager.Instance.HidePlayerHand( false );
	}

	public void ReturnFromView()
	{
		StartCoroutine( DoReturnFromView() );
	}

	/// <summary>
	/// Undoes View and waits for the camera blend before showing the hand, popping the menu and
	/// refocusing. The reveal camera is reset only after Focus has been called.
	/// </summary>
	private IEnumerator DoReturnFromView()
	{
		UI2D.Instance.PrimaryNavBar.SetMoveControl( false );
		UI2D.Instance.PrimaryNavBar.ClearF3Button();
		CardCamera.Instance.RevealCamera.DisableMovement();
		CardCamera.Instance.Remove( CardCamera.Instance.RevealCamera, 0f );
		yield return StartCoroutine( CardCamera.Instance.WaitForBlend() );

		DeckManager.Instance.ShowPlayerHand();
		MenuManager.Instance.Pop( MenuManager.Instance.MapViewMenu.Priority );
		Focus();
		CardCamera.Instance.RevealCamera.ResetToStart();
	}

	/// <summary>
	/// The current slot's cards and spices are pre-recorded as engaged, so when the campfire
	/// continues the chain on this slot they do not fire again. The campfire is activated with a
	/// null slot, so no map slot becomes active.
	/// </summary>
	private void OpenCampfire()
	{
		UISelection.BlockSelection( SelectableGroup );

		m_engagedEncounterCards.Clear();
		m_engagedSpices.Clear();

		MapLayoutSlot slot = LastSelectedSlot;
		if( slot != null )
		{
			for( int i = 0 ; i < slot.Cards.Count ; i ++ )
			{
				EncounterCard encounterCard = slot.Cards[i] as EncounterCard;
				if( encounterCard != null )
				{
					m_engagedEncounterCards.Add( encounterCard );
				}
			}
	
			for( int i = 0 ; i < slot.Spices.Count ; i ++ )
			{
				Spice spice = slot.Spices[i];
				if( spice != null )
				{
					m_engagedSpices.Add( spice );
				}
			}
		}

		ActivateEncounterCard( null, Challenge.Instance.CampfireCard, OnCampfireComplete );
	}

	private void OnCampfireComplete( bool a_continue, MapLayoutSlot a_slot, MapLayoutSlot a_lastActivatedEncounterSlot )
	{
		if( a_continue )
		{
			// Continuing re-runs the chain on the slot the player stood on, with no previous
			// active encounter slot.
			EngageSlot_Action( LastSelectedSlot, null );
		}
		else
		{
			Focus();
		}
	}

	public void ReturnPlayerCounter(Action a_callback)
    {
        // The counter turns to face along the start marker's right axis and then walks back to the
        // marker.
        m_playerCounter.Face(m_playerCounterStartPos.right);
        m_playerCounter.MoveTo(m_playerCounterStartPos.position, false, a_callback);
    }

    /// <summary>
    /// Requires MapLayout to be set, because nodes are gathered from its transform.
    /// </summary>
    public void RefreshPathfinderNodes()
	{
		m_pathfinder.FindNodes( MapLayout.transform );
		RefreshSelectables();
	}

	/// <summary>
	/// The search runs normally, and the path is marked unsuccessful when the target slot is not
	/// actionable. The path is returned either way.
	/// </summary>
	public SimplePath FindActionablePath( SimplePathNode a_origin, SimplePathNode a_target )
	{
		SimplePath.SearchData data = new SimplePath.SearchData
		{
			Origin = a_origin,
			Target = a_target
		};
		SimplePath path = m_pathfinder.FindPath( data );

		MapLayoutSlot targetSlot = a_target.GetComponent<MapLayoutSlot>();
		if( !MapLayout.ActionableSlots.Contains( targetSlot ) )
		{
			path.Successful = false;
		}

		return path;
	}
	
	/// <summary>
	/// Slots that the layout exempts are always visible. With a range of -1 no path is searched and
	/// -1 &lt;= -1 gives true. Otherwise an unreachable slot is hidden and a reachable one needs a
	/// path distance within the range; with a range of 2, distance 2 shows and 3 hides.
	/// </summary>
	private bool IsSlotInVisbilityRange( MapLayoutSlot a_slot )
	{
		if( MapLayout.CheckIgnoreVisibilityRange( a_slot ) )
		{
			return true;
		}

		int distanceFromPlayer = -1;
		if( m_visibilityRange >= 0 )
		{
			SimplePath.SearchData data = new SimplePath.SearchData
			{
				Origin = LastSelectedSlot.SimplePathNode,
				Target = a_slot.SimplePathNode
			};
			SimplePath path = PathFinder.FindPath( data );
			if( !path.Successful )
			{
				return false;
			}
			distanceFromPlayer = path.Distance;
		}


		return distanceFromPlayer <= m_visibilityRange;
	}

	public void RefreshVisibility( Action a_callback )
	{
		SetVisibility( m_visibilityRange, a_callback );
	}

	public void SetVisibility( int a_range, Action a_callback )
	{
		StartCoroutine( UpdateVisibility( a_range, a_callback ) );
	}
	
	/// <summary>
	/// Stores the new range and marks each slot shown or hidden. The slots then apply the change in
	/// random order, with a 0.05 second pause after each slot that reports a change, so 10 changing
	/// slots take about half a second. Slots are updated last, before the callback runs.
	/// </summary>
	public IEnumerator UpdateVisibility( int a_range, Action a_callback )
	{
		m_visibilityRange = a_range;

		List<MapLayoutSlot> slotsToUpdate = new List<MapLayoutSlot>();
		for( int i = 0 ; i < MapLayout.Slots.Count ; i ++ )
		{
			MapLayoutSlot slot = MapLayout.Slots[i];
			if( !IsSlotInVisbilityRange( slot ) )
			{
				MapLayout.HideSlot( slot );
			}
			else
			{
				MapLayout.ShowSlot( slot );
			}

			slotsToUpdate.Add( slot );
		}
		
		while( slotsToUpdate.Count > 0 )
		{
			int random = UnityEngine.Random.Range( 0 , slotsToUpdate.Count );
			MapLayoutSlot slot = slotsToUpdate[random];
			slotsToUpdate.RemoveAt( random );

			if( slot.UpdateVisibility( false ) )
			{
				yield return new WaitForSeconds( 0.05f );
			}
		}

		UpdateSlots();

		if( a_callback != null )
		{
			a_callback();
		}
	}

	/// <summary>
	/// One slot paired with the cards to deal into it; FillLayout builds a list of these and
	/// ApplyFillData turns each into one deal.
	/// </summary>
	private class FillData
	{
		public MapLayoutSlot Slot;
		public List<Card> Cards = new List<Card>();

		public FillData( MapLayoutSlot a_slot )
		{
			Slot = a_slot;
		}
	}
}
