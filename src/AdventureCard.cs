/*
 * Adventure cards are trial cards that carry an Adventure and a faction, and they supply their own
 * sting names and voice clips. Activating one runs a chain of callbacks. It starts with an
 * optional zoom confirmation, then equips the card into the encounter container and begins the
 * adventure with a sting and music. Next it fires the card event and then the simple event, and
 * finally it deals the card to the player trial deck and calls the caller back. Saving wraps the
 * base card data, while the adventure's own state goes through SaveAdventure and LoadAdventure,
 * and the enumerators add the adventure and its setup encounter prefab to the base results.
 */
using System;
using System.Collections.Generic;
using Fentera;
using Action = System.Action;
using Fentera.Data;
using NodeCanvas.Framework;
using UnityEngine;

public class AdventureCard : TrialCard
{
	#region Card

	public override CardType CardType { get { return CardType.Adventure; } }

	public override IStringLibraryReader CardTypeString { get { return GlobalStrings.Instance.Adventure; } }

	#endregion Card

	#region TrialCard

	protected override string StartSting { get { return "sting_adventure_trial_start"; } }

	protected override string ResolveSting { get { return "sting_adventure_trial_resolve"; } }

	protected override string SuccessSting { get { return "sting_adventure_trial_success"; } }

	protected override string FailureSting { get { return "sting_adventure_trial_failure"; } }

	#endregion TrialCard


	#region Properties

	[SerializeField]
	private Adventure m_adventure;

	[SerializeField]
	private CreatureType m_faction;

	[SerializeField]
	private VoiceClip m_startVoiceClip;

	[SerializeField]
	private VoiceClip m_successVoiceClip;

	public Adventure Adventure { get { return m_adventure; } }

	public CreatureType Faction { get { return m_faction; } }

	public VoiceClip StartVoiceClip { get { return m_startVoiceClip; } }

	public VoiceClip SuccessVoiceClip { get { return m_successVoiceClip; } }

	#endregion Properties


	#region Save

	public override CardData Save()
	{
		AdventureCardData ret = new AdventureCardData(base.Save());

		return ret;
	}

	/// <summary>
	/// Every base proxy comes first, then the adventure's setup encounter prefab, which is yielded
	/// only when both the adventure and the prefab are set. With no adventure, only the base
	/// proxies are returned.
	/// </summary>
	protected override IEnumerable<ITaskHolderProxy> EnumerateTaskHolderProxies()
	{
		foreach (ITaskHolderProxy thp in base.EnumerateTaskHolderProxies())
		{
			yield return thp;
		}

		if (Adventure != null)
		{
			Encounter encounterPrefab = Adventure.SetupEncounterPrefab;

			if (encounterPrefab != null)
			{
				yield return encounterPrefab;
			}
		}
	}

	protected override IEnumerable<ICardHolder> EnumerateCardHolders()
	{
		foreach (ICardHolder ch in base.EnumerateCardHolders())
		{
			yield return ch;
		}

		if (Adventure != null)
		{
			yield return Adventure;
		}
	}

	/// <summary>
	/// The same setup encounter prefab is reported here as well, so it appears both as a task
	/// holder proxy and as a card holder proxy.
	/// </summary>
	protected override IEnumerable<ICardHolderProxy> EnumerateCardHolderProxies()
	{
		foreach (ICardHolderProxy chp in base.EnumerateCardHolderProxies())
		{
			yield return chp;
		}

		if (Adventure != null)
		{
			Encounter encounterPrefab = Adventure.SetupEncounterPrefab;

			if (encounterPrefab != null)
			{
				yield return encounterPrefab;
			}
		}
	}

	/// <summary>
	/// These two require m_adventure to be assigned, since they call it directly without the null
	/// check the enumerators use.
	/// </summary>
	public AdventureData SaveAdventure()
	{
		return Adventure.Save();
	}

	public void LoadAdventure(AdventureData a_adventureData)
	{
		Adventure.Load(a_adventureData);
	}

	#endregion Save

	protected override void RunTrialStart_OnBegin(Action<Trial, TrialCard> a_callback)
	{
		Trial.StartTrial(this, false, a_callback);
	}

	/// <summary>
	/// Nothing happens at completion beyond invoking the callback immediately.
	/// </summary>
	protected override void RunTrialStart_Complete(Action a_callback)
	{
		a_callback();
	}

	#region TrialCard

	protected override void PostResolveVoiceTrigger(Trial a_trial)
	{
		// Every status except Failure posts the adventure success trigger, with the trial as its
		// only argument.
		if (a_trial.Status != Trial.StatusType.Failure)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.AdventureSuccess, new object[] { a_trial });
		}
	}

	#endregion TrialCard


	#region OnActivate

	protected override void OnActivate_Equip(Action<Card> a_callback)
	{
		CardZoom zoom = UI3D.Instance.CardZoom;

		// A card already in the zoom container skips the zoom and goes straight to equipping.
		// Otherwise the zoom's confirm action continues the chain.
		if (Container != zoom.Container)
		{
			CardZoom.ZoomData zoomData = new CardZoom.ZoomData
			{
				Card = this,
				ConfirmAction = (c) => { OnActivate_ConfirmEquip(c as AdventureCard, a_callback); },
				InfoPanel = UI2D.Instance.NewCardInfoPanel,
				ConfirmText = UIStrings.Instance.Continue,
			};

			UI3D.Instance.CardZoom.Zoom(zoomData);
		}
		else
		{
			OnActivate_ConfirmEquip(this, a_callback);
		}
	}

	private void OnActivate_ConfirmEquip(AdventureCard a_card, Action<Card> a_callback)
	{
		// The equip callback casts the card back to AdventureCard and passes it on to begin the
		// adventure.
		PlayerTrials.EquipData equipData = new PlayerTrials.EquipData
		{
			Card = a_card,
			TargetContainer = DeckManager.Instance.EncounterContainer,
			Callback = (c) => { OnActivate_BeginAdventure(c as AdventureCard, a_callback); },
		};

		PlayerTrials.Equip(equipData);
	}

	private void OnActivate_BeginAdventure(AdventureCard a_card, Action<Card> a_callback)
	{
		TriggerSting(StartSting);
		TriggerMusic();

		// Begin is called on this instance's adventure but receives a_card. The events only fire
		// once Begin invokes its callback.
		m_adventure.Begin(a_card, () => { OnActivate_CardEvent(a_card, a_callback); });
	}

	private void OnActivate_CardEvent(AdventureCard a_card, Action<Card> a_callback)
	{
		// The card event runs first, and the simple event is triggered only from its completion
		// callback.
		EventManager.Trigger<CardEventOnAdventureBegin>(Agent.Make(a_card), (Agent a) => { OnActivate_SimpleEvent(a_card, a_callback); });
	}

	private void OnActivate_SimpleEvent(AdventureCard a_card, Action<Card> a_callback)
	{
		EventManager.Trigger<SimpleEventOnAdventureBegin>(Agent.Make(a_card), (Agent a) => { OnActivate_Complete(a_card, a_callback); });
	}

	private void OnActivate_Complete(AdventureCard a_card, Action<Card> a_callback)
	{
		Card.DealData dealData = new Card.DealData
		{
			Card = a_card,
			ToContainer = DeckManager.Instance.PlayerTrialDeck
		};

		// The deal is issued before a_callback receives the card.
		Deal(dealData);
		a_callback(a_card);
	}

	public override IEnumerable<IVoiceClip> VoiceClips
	{
		get
		{
			foreach (IVoiceClip clip in base.VoiceClips)
			{
				yield return clip;
			}
			// Both clips are yielded after the base clips, whether or not they are assigned.
			yield return m_startVoiceClip;
			yield return m_successVoiceClip;
		}
	}

	#endregion OnActivate
}
