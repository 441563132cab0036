/*
 * Runs a dice-roll minigame as a graph task. Setup collects the cards that listen for post-roll
 * events, deals them to the dice container, swaps in the roller's physics bounce threshold, works
 * out the dice and roll counts, and starts the first Turn. Each Turn waits for the roller to
 * report Ready, rolls, and hands back the summed result. The task then fires a chain of card and
 * simple events, where each step continues only from the previous event's completion callback.
 * CheckReroll either ends the roll or lets the player mark dice to reroll, and the ending path
 * restores the changed state, fires the completion events and finally calls EndAction.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Category("Dice")]
[Name("Dice Roll")]
public class DiceRollTask : ObservableTask, IMinigameTask, IKeywordOwner
{
	public delegate void DiceDelegate(DiceRollTask a_task);

	/// <summary>
	/// Drives one roll on a roller. Start subscribes to the roller's state changes. On Ready, the
	/// optional ready hook receives Roll as its continuation; with no hook, Roll runs at once.
	/// EvaluateRoll unsubscribes before reporting, so a Turn yields at most one result.
	/// </summary>
	private class Turn
	{
		private DiceRoller m_roller;

		private System.Action m_onRoll;

		private System.Action<System.Action> m_onReady;

		private System.Action<int> m_rollCompleteCallback;

		public Turn(DiceRoller a_roller, System.Action a_onRoll, System.Action<System.Action> a_onReady, System.Action<int> a_rollCompleteCallback)
		{
			m_roller = a_roller;
			m_onRoll = a_onRoll;
			m_onReady = a_onReady;
			m_rollCompleteCallback = a_rollCompleteCallback;
		}

		public void Start()
		{
			m_roller.OnSetState = (DiceRoller.StateDelegate)Delegate.Combine(m_roller.OnSetState, new DiceRoller.StateDelegate(OnRollerSetState));
			m_roller.StartDice();
		}

		private void OnRollerReady()
		{
			if (m_onReady != null)
			{
				// The hook must invoke the action it is given, or the dice are never rolled.
				m_onReady(Roll);
			}
			else
			{
				Roll();
			}
		}

		private void Roll()
		{
			// EvaluateRoll is passed to RollDice before m_onRoll fires; in this task m_onRoll
			// decrements the remaining roll count.
			m_roller.RollDice(EvaluateRoll);
			if (m_onRoll != null)
			{
				m_onRoll();
			}
		}

		private void EvaluateRoll(int a_result)
		{
			m_roller.Align();
			// Removing a new delegate over the same method and instance matches the one added in
			// Start, so later Ready states no longer reach this Turn.
			m_roller.OnSetState = (DiceRoller.StateDelegate)Delegate.Remove(m_roller.OnSetState, new DiceRoller.StateDelegate(OnRollerSetState));
			if (m_rollCompleteCallback != null)
			{
				m_rollCompleteCallback(a_result);
			}
		}

		private void OnRollerSetState(DiceRoller.State a_state)
		{
			switch (a_state)
			{
			case DiceRoller.State.Ready:
				// Selection is blocked as the roller becomes Ready, so the player cannot interact
				// while the dice roll.
				UISelection.BlockSelection(m_roller.SelectableGroup);
				OnRollerReady();
				break;
			}
		}
	}

	/// <summary>
	/// Invoked in Completing3 with the finishing task, after analytics are posted.
	/// </summary>
	public static DiceDelegate OnCompleted;

	/// <summary>
	/// Set in Setup unless the dice cheat is active, and cleared in OnStop and in StaticReset.
	/// </summary>
	private static DiceRollTask m_runningTask;

	/// <summary>
	/// When set, added to the player's dice count; the sum is clamped to at least 1, so 2 dice with
	/// a bonus of -3 still rolls 1 die.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_bonusDice = new BBParameter<int>();

	/// <summary>
	/// When set, added to the roll count; the sum is clamped to at least 0.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_bonusRerolls = new BBParameter<int>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_target = new BBParameter<int>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_result = new BBParameter<int>();

	/// <summary>
	/// Receives the face value that every active die shows upward, or 0 when they differ; written
	/// only when the parameter is not None.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_commonSide = new BBParameter<int>();

	private DiceRoller m_roller;

	private List<Card> m_cards = new List<Card>();

	/// <summary>
	/// Rolls remaining. It starts at the player's rerolls plus one and is decremented by each roll.
	/// </summary>
	private int m_rollCount;

	/// <summary>
	/// Latest result. RefreshUI shows no result while this is 0 or less.
	/// </summary>
	private int m_total;

	/// <summary>
	/// Physics.bounceThreshold saved in Setup and restored in Cleanup.
	/// </summary>
	private float m_revertBounceThreshold;

	public static DiceRollTask RunningTask
	{
		get
		{
			return m_runningTask;
		}
	}

	public DiceRoller Roller
	{
		get
		{
			return m_roller;
		}
	}

	/// <summary>
	/// A result equal to the target counts as reached.
	/// </summary>
	public bool ReachedTarget
	{
		get
		{
			return m_result.value >= m_target.value;
		}
	}

	protected override Menu Menu
	{
		get
		{
			return MenuManager.Instance.DiceTaskMenu;
		}
	}

	public int Target
	{
		get
		{
			return m_target.value;
		}
	}

	public int Result
	{
		get
		{
			return m_result.value;
		}
		// Writes both the local total and the blackboard result, then refreshes the status UI.
		set
		{
			m_total = value;
			m_result.value = m_total;
			RefreshUI();
		}
	}

	public int RollCount
	{
		get
		{
			return m_rollCount;
		}
		set
		{
			m_rollCount = value;
			RefreshUI();
		}
	}

	public override ICameraProperties Camera
	{
		get
		{
			return CardCamera.Instance.DiceCamera;
		}
	}

	public string Title
	{
		get
		{
			return "Dice Roll";
		}
	}

	public IEnumerable<Keyword> Keywords
	{
		get
		{
			yield return Keyword.Dice;
		}
	}

	/// <summary>
	/// Registered with GameResetHelper.OnStaticReset during Setup and unregistered in OnStop.
	/// </summary>
	private static void StaticReset()
	{
		m_runningTask = null;
	}

	protected override void OnStop()
	{
		m_runningTask = null;
		GameResetHelper.OnStaticReset = (System.Action)Delegate.Remove(GameResetHelper.OnStaticReset, new System.Action(StaticReset));
		base.OnStop();
	}

	protected override IEnumerator Setup()
	{
		// With the cheat on, the result is set to the target so ReachedTarget holds, and the task
		// ends without registering, dealing cards or changing physics.
		if (DebugMenu_Cheats.DiceCheat)
		{
			m_result.value = m_target.value;
			EndAction();
			yield break;
		}
		m_runningTask = this;
		GameResetHelper.OnStaticReset = (System.Action)Delegate.Combine(GameResetHelper.OnStaticReset, new System.Action(StaticReset));
		DeckManager.Instance.HidePlayerHand();
		// Only listeners that are CardEventListener components on a Card are kept;
		// OnLastRollComplete later sends each of these cards back.
		List<IEventListener> listeners = EventManager.GetListeners(typeof(CardEventPostDiceRoll));
		m_cards.Clear();
		for (int i = 0; i < listeners.Count; i++)
		{
			CardEventListener cardEventListener = listeners[i] as CardEventListener;
			if (!(cardEventListener == null))
			{
				Card card = cardEventListener.GetComponent<Card>();
				if (!(card == null))
				{
					m_cards.Add(card);
				}
			}
		}
		for (int j = 0; j < m_cards.Count; j++)
		{
			Card.Deal(m_cards[j], DeckManager.Instance.DiceContainer, null);
		}
		DiceGame diceGame = CardTable.Instance.DiceGame;
		m_roller = diceGame.DiceRoller;
		diceGame.EnableSideColliders();
		// The global threshold is saved before being overwritten, because Cleanup restores it.
		m_revertBounceThreshold = Physics.bounceThreshold;
		UISelection.BlockSelection(m_roller.SelectableGroup);
		Physics.bounceThreshold = m_roller.BounceThreshold;
		// With 2 rerolls this gives 3 rolls. A count clamped to 0 still gets the first roll:
		// OnRoll takes it to -1, and CheckReroll then ends.
		m_rollCount = Player.Instance.DiceRerolls + 1;
		int diceCount = Player.Instance.DiceCount;
		if (m_bonusDice != null && !m_bonusDice.isNone)
		{
			diceCount = Mathf.Clamp(diceCount + m_bonusDice.value, 1, int.MaxValue);
		}
		if (m_bonusRerolls != null && !m_bonusRerolls.isNone)
		{
			m_rollCount = Mathf.Clamp(m_rollCount + m_bonusRerolls.value, 0, int.MaxValue);
		}
		m_total = 0;
		m_roller.Init(diceCount);
		TriggerEffect("dice_start");
		// Waits for the base setup to finish before announcing and starting the first roll.
		yield return StartCoroutine(base.Setup());
		Voice.Instance.PostTrigger(Voice.Trigger.DiceStart);
		RefreshUI();
		FirstRoll();
	}

	/// <summary>
	/// Marks every active die in use so the first roll throws all of them. Its ready hook fires the
	/// dice setup events before the dice roll.
	/// </summary>
	private void FirstRoll()
	{
		foreach (Die activeDie in m_roller.ActiveDice)
		{
			activeDie.Use = true;
		}
		Turn turn = new Turn(m_roller, OnRoll, OnFirstRollReady, OnRollComplete);
		turn.Start();
	}

	private void OnFirstRollReady(System.Action a_callback)
	{
		Setup1(a_callback);
	}

	/// <summary>
	/// Fires CardEventDiceSetup, then SimpleEventDiceSetup, and only then calls the continuation
	/// that rolls.
	/// </summary>
	private void Setup1(System.Action a_callback)
	{
		EventManager.Trigger<CardEventDiceSetup>(delegate
		{
			Setup2(a_callback);
		});
	}

	private void Setup2(System.Action a_callback)
	{
		EventManager.Trigger<SimpleEventDiceSetup>(delegate
		{
			SetupComplete(a_callback);
		});
	}

	private void SetupComplete(System.Action a_callback)
	{
		a_callback();
	}

	/// <summary>
	/// Faces 4, 4, 4 give 4; faces 4, 4, 2 give 0; with no active dice the value is 0.
	/// </summary>
	private void UpdateCommonSide()
	{
		int commonSide = 0;
		List<Die> activeDice = m_roller.ActiveDice;
		if (activeDice.Count > 0)
		{
			int sideValue = activeDice[0].GetSideValue(Vector3.up);
			commonSide = sideValue;
			for (int i = 1; i < activeDice.Count; i++)
			{
				Die die = activeDice[i];
				int sideValue2 = die.GetSideValue(Vector3.up);
				if (sideValue2 != sideValue)
				{
					commonSide = 0;
					break;
				}
			}
		}
		if (!m_commonSide.isNone)
		{
			m_commonSide.value = commonSide;
		}
	}

	private void OnRoll()
	{
		// Going through the property refreshes the remaining-rolls display.
		RollCount--;
	}

	private void OnRollComplete(int a_result)
	{
		OnRollComplete(a_result, CheckReroll);
	}

	/// <summary>
	/// Stores the result and the common side, then fires CardEventUpdateDiceResult,
	/// CardEventPostDiceRoll and SimpleEventPostDiceRoll in that order before calling a_callback.
	/// The private overload continues with CheckReroll.
	/// </summary>
	public void OnRollComplete(int a_result, System.Action a_callback)
	{
		Result = a_result;
		UpdateCommonSide();
		OnUpdateDiceResult(a_callback);
	}

	private void OnUpdateDiceResult(System.Action a_callback)
	{
		EventManager.Trigger<CardEventUpdateDiceResult>(delegate
		{
			OnRollComplete1(a_callback);
		});
	}

	private void OnRollComplete1(System.Action a_callback)
	{
		EventManager.Trigger<CardEventPostDiceRoll>(delegate
		{
			OnRollComplete2(a_callback);
		});
	}

	private void OnRollComplete2(System.Action a_callback)
	{
		EventManager.Trigger<SimpleEventPostDiceRoll>(delegate
		{
			a_callback();
		});
	}

	private void CheckReroll()
	{
		// Ends when no rolls remain or the target is met; for example, a target of 7 and a result
		// of 8 ends even with rolls left.
		if (m_rollCount <= 0 || ReachedTarget)
		{
			OnLastRollComplete(m_total);
			return;
		}
		// Use is cleared here so that BeginReroll rolls only the dice the player marks.
		foreach (Die activeDie in m_roller.ActiveDice)
		{
			activeDie.Use = false;
		}
		CardCamera.Instance.Add(CardCamera.Instance.DiceSelectCamera);
		DiceChooseEvents(SelectRerollDice);
	}

	/// <summary>
	/// Subscribes to marking changes so the reroll button tracks the marks, and calls the handler
	/// once to set the button's starting state. The roller's group is locked only if it could be
	/// made the current group.
	/// </summary>
	private void SelectRerollDice()
	{
		m_roller.SelectableGroup.TitleContextText = UIStrings.Instance.DiceRerollPrompt;
		m_roller.SetMarking();
		DiceRoller diceRoller = m_roller;
		diceRoller.OnMarkingsUpdated = (DiceRoller.DiceRollerDelegate)Delegate.Combine(diceRoller.OnMarkingsUpdated, new DiceRoller.DiceRollerDelegate(OnDiceRollerMarkingsUpdated));
		OnDiceRollerMarkingsUpdated(m_roller);
		UISelectableGroup selectableGroup = m_roller.SelectableGroup;
		UISelection.UnlockGroup(selectableGroup);
		if (UISelection.TrySetGroup(selectableGroup))
		{
			UISelection.LockGroup(selectableGroup, null);
		}
	}

	/// <summary>
	/// Reached from the reroll nav bar button. It undoes the selection setup, then copies each
	/// die's mark into Use. If no die is marked, the roll ends with the current total instead of
	/// rerolling.
	/// </summary>
	private void BeginReroll()
	{
		m_roller.SelectableGroup.TitleContextText = null;
		DiceRoller diceRoller = m_roller;
		diceRoller.OnMarkingsUpdated = (DiceRoller.DiceRollerDelegate)Delegate.Remove(diceRoller.OnMarkingsUpdated, new DiceRoller.DiceRollerDelegate(OnDiceRollerMarkingsUpdated));
		CardCamera.Instance.Remove(CardCamera.Instance.DiceSelectCamera);
		UISelection.BlockSelection(m_roller.SelectableGroup);
		bool anyUsed = false;
		foreach (Die activeDie in m_roller.ActiveDice)
		{
			activeDie.Use = activeDie.Marked;
			if (!anyUsed && activeDie.Use)
			{
				anyUsed = true;
			}
		}
		if (anyUsed)
		{
			Roll(OnRoll, OnRollComplete);
		}
		else
		{
			OnLastRollComplete(m_total);
		}
		OnDiceRollerMarkingsUpdated(m_roller);
	}

	/// <summary>
	/// Passes no ready hook, so the roll goes ahead as soon as the roller is Ready.
	/// </summary>
	public void Roll(System.Action a_onRoll, System.Action<int> a_onRollComplete)
	{
		Turn turn = new Turn(m_roller, a_onRoll, null, a_onRollComplete);
		turn.Start();
	}

	/// <summary>
	/// Sends the dealt cards back and posts the win or lose voice and effects. The win or lose
	/// choice is made from the stored result before a_result is written again.
	/// </summary>
	private void OnLastRollComplete(int a_result)
	{
		for (int i = 0; i < m_cards.Count; i++)
		{
			m_cards[i].Back();
		}
		m_cards.Clear();
		bool reachedTarget = ReachedTarget;
		Voice.Instance.PostTrigger(reachedTarget ? Voice.Trigger.DiceWin : Voice.Trigger.DiceLose);
		TriggerEffect("dice_end");
		TriggerEffect(reachedTarget ? "dice_win" : "dice_lose");
		Result = a_result;
		UpdateCommonSide();
		CardCamera.Instance.Add(CardCamera.Instance.DiceSelectCamera);
		DiceChooseEvents(WaitForCleanupInput);
	}

	/// <summary>
	/// Fires CardEventPreDiceChoose before both the reroll choice and the final continue prompt.
	/// </summary>
	private void DiceChooseEvents(System.Action a_callback)
	{
		EventManager.Trigger<CardEventPreDiceChoose>(delegate
		{
			a_callback();
		});
	}

	/// <summary>
	/// Turns the group's default selectable into a Continue button that runs Cleanup.
	/// </summary>
	private void WaitForCleanupInput()
	{
		UISelectableGroup selectableGroup = m_roller.SelectableGroup;
		selectableGroup.DefaultSelectable.SelectContextText = UIStrings.Instance.Continue;
		selectableGroup.DefaultSelectable.SelectAction = Cleanup;
		UISelection.UnlockGroup(selectableGroup);
		if (UISelection.TrySetGroup(selectableGroup, selectableGroup.DefaultSelectable))
		{
			UISelection.LockGroup(selectableGroup, null);
			UISelection.LockHoveredObject(selectableGroup);
		}
	}

	/// <summary>
	/// Reverses the changes made in Setup and for rerolls: blocks selection, removes the select
	/// camera, disables the side colliders and restores the bounce threshold.
	/// </summary>
	private void Cleanup(UISelectable a_selectable)
	{
		UISelection.BlockSelection(a_selectable);
		CardCamera.Instance.Remove(CardCamera.Instance.DiceSelectCamera);
		CardTable.Instance.DiceGame.DisableSideColliders();
		Physics.bounceThreshold = m_revertBounceThreshold;
		Completing1();
	}

	/// <summary>
	/// Fires CardEventDiceComplete, then SimpleEventDiceComplete, before analytics and OnCompleted
	/// run.
	/// </summary>
	private void Completing1()
	{
		EventManager.Trigger<CardEventDiceComplete>(delegate
		{
			Completing2();
		});
	}

	private void Completing2()
	{
		EventManager.Trigger<SimpleEventDiceComplete>(delegate
		{
			Completing3();
		});
	}

	private void Completing3()
	{
		Analytics.PostDiceComplete(this);
		if (OnCompleted != null)
		{
			OnCompleted(this);
		}
		StartCoroutine(Completing4());
	}

	/// <summary>
	/// Waits for the camera transition out before showing the hand again and clearing the roller.
	/// </summary>
	private IEnumerator Completing4()
	{
		m_roller.SetReturn();
		UI2D.Instance.DiceRollStatus.Hide();
		yield return StartCoroutine(TransitionCameraOut());
		DeckManager.Instance.ShowPlayerHand();
		m_roller.Clear();
		PostComplete1();
	}

	private void PostComplete1()
	{
		EventManager.Trigger<CardEventPostDiceComplete>(delegate
		{
			PostComplete2();
		});
	}

	private void PostComplete2()
	{
		EventManager.Trigger<SimpleEventPostDiceComplete>(delegate
		{
			Complete();
		});
	}

	private void Complete()
	{
		// EndAction is reached only after the post-complete events have called back.
		EndAction();
	}

	private void TriggerEffect(string a_effect)
	{
		CardTableManager.Instance.EncounterPanel.TriggerEffect(a_effect);
	}

	private void RefreshUI()
	{
		DiceRollStatus diceRollStatus = UI2D.Instance.DiceRollStatus;
		int target = m_target.value;
		// A total of 0 becomes null, so before the first result the status shows only the target
		// and the roll count.
		int? a_result = (m_total > 0) ? m_total : new int?();
		diceRollStatus.Show(target, a_result, m_rollCount);
	}

	private void OnDiceRollerMarkingsUpdated(DiceRoller a_diceRoller)
	{
		UpdateDiceRollerMarkings(a_diceRoller, BeginReroll);
	}

	public void UpdateDiceRollerMarkings(DiceRoller a_diceRoller)
	{
		UpdateDiceRollerMarkings(a_diceRoller, BeginReroll);
	}

	/// <summary>
	/// Shows the F3 reroll button, bound to a_rerollAction, while any active die is marked, and
	/// clears it otherwise. The one-argument overload binds BeginReroll.
	/// </summary>
	public void UpdateDiceRollerMarkings(DiceRoller a_diceRoller, System.Action a_rerollAction)
	{
		bool anyMarked = false;
		foreach (Die activeDie in a_diceRoller.ActiveDice)
		{
			if (activeDie.Marked)
			{
				anyMarked = true;
				break;
			}
		}
		SelectionNavBar primaryNavBar = UI2D.Instance.PrimaryNavBar;
		if (anyMarked)
		{
			NavBarButton.Data data = new NavBarButton.Data();
			data.Action = delegate
			{
				a_rerollAction();
			};
			data.Text = UIStrings.Instance.DiceReroll;
			primaryNavBar.SetF3Button(data);
		}
		else
		{
			primaryNavBar.ClearF3Button();
		}
	}
}
