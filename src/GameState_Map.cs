/*
 * Runs the entry into the map state. A coroutine stops any camera blend, pushes the map menu when
 * no encounter is active, and then either starts a fresh dungeon or returns to an existing map
 * layout. The static MAP_TRANSITION picks how the camera moves to the map. The static
 * FirstChallengeRun and QuickDeal flags choose silent completion over a dealt sequence. A skip
 * selectable sets a flag that cuts short this state's WaitForSeconds, and the state passes itself
 * as the transition when it starts a new dungeon.
 */
using System.Collections;
using UnityEngine;
using Fentera.Cameras;
using InControl;
using Fentera.Graphics;

public class GameState_Map : GameState, ITransition
{
	public enum MapCameraTransition
	{
		Default,
		DealSequence,
		Intro,
		Quick,
	}

	[SerializeField] private UISelectable m_skipSelectable;     // single select one element that is also referenced in below group
	[SerializeField] private UISelectableGroup m_skipSelectableGroup;    // the skip group (is also just one element so that the map doesn't initially change selection states
	[SerializeField] private AnimationCurve m_dealAnimationCurve;
	[SerializeField] private float m_skipDelay;
	private bool m_skip = false;
	/// <summary>
	/// Copied and reset only when Startup pushes the map menu; otherwise it keeps its value for a
	/// later entry.
	/// </summary>
	public static MapCameraTransition MAP_TRANSITION = MapCameraTransition.Default;
	public static bool FirstChallengeRun = false;
	public static bool QuickDeal = false;

	private MapCameraTransition m_pendingTransition = MapCameraTransition.Default;

	private void Awake()
	{
		// Selecting the skip element only sets the skip flag; running waits see it on their next
		// frame.
		m_skipSelectable.SelectAction = (UISelectable c) =>
		{
			SkipTransition();
		};
	}

	protected override void OnEnter()
	{
		StartCoroutine(Startup());
	}

	protected override void OnExit()
	{

	}

	private float DealSequenceEase(float a_time, float a_from, float a_to, float a_totalDuration)
	{
		// Ignores a_from and a_to and returns the curve's value at normalised time; 1.5 s into a 3
		// s blend evaluates the curve at 0.5.
		return m_dealAnimationCurve.Evaluate(a_time / a_totalDuration);
	}

	private IEnumerator Startup()
	{
		CardCamera.Instance.StopCurrentBlend();
		bool performCameraTransition = false;
		MenuManager menuManager = MenuManager.Instance;
		
		if (Encounter.Instance == null)
		{
			if (!FirstChallengeRun || Map.Instance.MapLayout != null)
			{
				// Kept in a field because the camera move may happen later, from OnDealStart.
				m_pendingTransition = MAP_TRANSITION;		// save for after map menu is pushed
				performCameraTransition = true;
				MAP_TRANSITION = MapCameraTransition.Default;	// reset it so if someone returns to the map we dont get the same class

				// Push can refuse, so this retries each frame until the map menu is on the stack.
				while (!(MenuManager.Instance.Push(menuManager.MapMenu)))
				{
					yield return null;
				}
			}
		}

		// Cleared on every entry so a skip from an earlier visit does not shorten this one's
		// waits.
		m_skip = false;

		if(!CardTableLoader.Instance.IsDefault)
		{
			ChallengeMap.Instance.HidePins();
		}

		ProfileManager.Instance.SetCurrentGamePresence();

		// No layout means a new dungeon: encounter histories and table decks are cleared before
		// anything is dealt.
		if (Map.Instance.MapLayout == null)
		{
			Encounter.DungeonEncounterHistory.Clear();
			Encounter.LevelEncounterHistory.Clear();

			Voice.Instance.OnNewDungeon();

			UISelection.BlockSelection(Map.Instance.SelectableGroup);

			foreach (CardContainer cardContainer in DeckManager.Instance.TableDecks)
			{
				cardContainer.Clear();
			}

			if (FirstChallengeRun)
			{	
				if( performCameraTransition )
				{
					// The silent path deals nothing, so the camera moves here rather than from
					// OnDealStart.
					TransitionCameraToMap();
				}

				CardTableManager.Instance.CompleteSilentDungeon(); // Call CardTableManager.CompleteSilentDungeon() to go straight to the card table without dealing out cards.
				yield return null;
			}
			else
			{
				// The camera move is deferred to OnDealStart, which is passed as the deal-start
				// callback.
				StartCoroutine(CardTableManager.Instance.StartNewDungeon(this, OnDealStart));
			}
		}
		else
		{
			if( performCameraTransition )
			{
				TransitionCameraToMap();
			}

			if (FirstChallengeRun)
			{
				Voice.Instance.OnNewDungeon();
				CardTableManager.Instance.CompleteSilentDungeon();
				yield return null;
			}
			else if (QuickDeal)
			{
				// Cleared as soon as it is read, so the next entry deals normally unless the flag
				// is set again.
				QuickDeal = false;
				Voice.Instance.OnNewDungeon();

				UISelection.BlockSelection(Map.Instance.SelectableGroup);
				MusicManager.Instance.Replace(CardTableManager.Instance.MapMusic);

				CardTableManager.Instance.CompleteSilentDungeon();
				yield return null;
			}
			else
			{
				MusicManager.Instance.Replace(CardTableManager.Instance.MapMusic);
					CardTableManager.Instance.ReturnToMap();
			}
		}
	}

	private void OnDealStart()
	{
		TransitionCameraToMap();
	}

	private void TransitionCameraToMap()
	{
		// Intro has no case, so it moves no camera but still resets the pending value.
		switch( m_pendingTransition )
		{
			case MapCameraTransition.DealSequence :
				CardCamera.Instance.Add( CardCamera.Instance.MapCamera, 3.0f, 0.5f, DealSequenceEase);
				break;

			case MapCameraTransition.Default :
				CardCamera.Instance.Add( CardCamera.Instance.MapCamera );
				break;
			case MapCameraTransition.Quick :
				CardCamera.Instance.Add( CardCamera.Instance.MapCamera, 0.0f);
				break;
		}

		// Reset the pending transition
		m_pendingTransition = MapCameraTransition.Default;
	}

	private void SkipTransition()
	{
		UISelection.BlockSelection(Map.Instance.SelectableGroup);

		m_skip = true;

		MusicManager.Instance.Replace(CardTableManager.Instance.MapMusic);
	}

	public bool Skip
	{
		get { return m_skip; }
	}

	public IEnumerator WaitForSeconds(float a_time)
	{
		float time = Time.time;
		// Stops early once the skip flag is set; a 2 s wait ends on the first frame after the skip
		// action.
		while (!m_skip && Time.time - time < a_time)
		{
			yield return null;
		}
	}

	public bool CanProceed
	{
		get { return true; }
	}

	/// <summary>
	/// After the delay, unlocks the skip group and, if it becomes the selected group, locks
	/// selection to it.
	/// </summary>
	private IEnumerator SelectSkip(float a_delay)
	{
		yield return new WaitForSeconds(a_delay);

		UISelection.UnlockGroup(m_skipSelectableGroup);
		if (UISelection.TrySetGroup(m_skipSelectableGroup, false))
		{
			UISelection.LockGroup(m_skipSelectableGroup, null);
		}
	}
}
