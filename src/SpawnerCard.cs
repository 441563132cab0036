/*
 * Provides the shared base for cards that spawn AI from a prefab spawner on the enemy or player
 * team. Team picks the activation container and the suffix on the minigame effect names. Awake
 * records the starting team so OnDiscard can restore it after any change during play. Activation
 * deals the card to its team's container, plays its sting when it arrives and then ends
 * activation. Each assignment to ActiveSpawner notifies OnActiveSpawnerSet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///   Spawner card which is the base for monster cards which spawn an enemy monster and companion cards which spawn a friendly monster.
/// </summary>
public abstract class SpawnerCard : Card
{
	#region Delegates
	public delegate void AISpawnerDelegate(SpawnerCard a_card, AISpawner a_aiSpawner);
	#endregion

	#region Member Variables
	[SerializeField]
	private AISpawner m_aiSpawner;
	[SerializeField]
	private TeamType m_team = TeamType.Enemy;

	protected Light m_light;
	private float m_lightIntensity;
	private TeamType m_startingTeam;
	private AISpawner m_activeSpawner;
	private Transform m_specialTitle;
	#endregion

	#region Properties
	public AISpawner AISpawnerPrefab
	{
		get { return m_aiSpawner; }
		set { m_aiSpawner = value; }
	}

	public AISpawnerDelegate OnActiveSpawnerSet { get; set; }

	public TeamType Team
	{
		get { return m_team; }
		set { m_team = value; }
	}

	public AISpawner ActiveSpawner
	{
		get { return m_activeSpawner; }
		set
		{
			m_activeSpawner = value;

			if (OnActiveSpawnerSet != null)
			{
				OnActiveSpawnerSet.Invoke(this, m_activeSpawner);
			}
		}
	}

	/// <summary>
	/// The first template's Ref, or null when there is no spawner or it has no templates.
	/// </summary>
	public AIRef PrimaryAIRef
	{
		get
		{
			AISpawner spawner = AISpawnerPrefab;
			if (spawner != null &&
				spawner.Templates != null &&
				spawner.Templates.Length > 0)
			{
				return spawner.Templates[0].Ref;
			}
			return null;
		}
	}

	/// <summary>
	/// Appends _enemy or _friend to the base effect name; any other team gives an empty string.
	/// </summary>
	public override string OnMinigameChooseEffect
	{
		get
		{
			switch (Team)
			{
				case TeamType.Enemy:
					return base.OnMinigameChooseEffect + "_enemy";
				case TeamType.Player:
					return base.OnMinigameChooseEffect + "_friend";
				default:
					return string.Empty;
			}
		}
	}

	public override string OnMinigameWheelEffect
	{
		get
		{
			switch (Team)
			{
				case TeamType.Enemy:
					return base.OnMinigameWheelEffect + "_enemy";
				case TeamType.Player:
					return base.OnMinigameWheelEffect + "_friend";
				default:
					return string.Empty;
			}
		}
	}

	#endregion

	#region Unity Overrides
	protected override void Awake()
	{
		// Grab original team type from the prefab.
		base.Awake();
		m_startingTeam = Team;
	}
	#endregion

	#region Methods
	protected override void OnDiscard()
	{
		base.OnDiscard();

		// Reset team type to starting one.
		Team = m_startingTeam;
	}

	protected override void OnActivate(System.Action<Card> a_callback)
	{
		// Move card to the activation container
		ReadySpawnerCard(this, card => OnActivate_CardArrived(a_callback));
	}

	/// <summary>
	/// Deals the card to its team's activation container; once it arrives, plays its sting and
	/// invokes a_callback if one is given.
	/// </summary>
	public static void ReadySpawnerCard(SpawnerCard a_card, System.Action<SpawnerCard> a_callback)
	{
		CardContainer targetContainer = GetAcitvationContainer(a_card);
		Card.Deal(new Card.DealData
		{
			Card = a_card,
			ToContainer = targetContainer,
			Callback = (card, container) => OnReadySpawnerCard(a_card, a_callback)
		});
	}

	private static void OnReadySpawnerCard(SpawnerCard a_card, System.Action<SpawnerCard> a_callback)
	{
		// Zoom sting
		a_card.TriggerSting(a_card.Sting);

		a_callback?.Invoke(a_card);
	}

	/// <summary>
	/// Enemy cards go to the enemy container and player cards to the friendly one; any other team
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public static CardContainer GetAcitvationContainer(SpawnerCard a_spawnerCard)
	{
		switch (a_spawnerCard.Team)
		{
			case TeamType.Enemy:
				return DeckManager.Instance.EnemyContainer;
			case TeamType.Player:
				return DeckManager.Instance.FriendlyContainer;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	private void OnActivate_CardArrived(System.Action<Card> a_callback)
	{
		EndActivate(a_callback);
	}
	#endregion

	#region Overrides
	/// <summary>
	/// Adds the spawner prefab after the base validatables so it is validated with the card.
	/// </summary>
	public override IEnumerable<IValidatable> Validatables
	{
		get
		{
			foreach (IValidatable v in base.Validatables)
			{
				yield return v;
			}

			yield return AISpawnerPrefab;
		}
	}
	
	/// <summary>
	/// Reports a missing spawner prefab through a_failCallback, passing this card as the context
	/// object.
	/// </summary>
	public override void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback = null)
	{
		base.Validate(a_context, a_failCallback);
		if (AISpawnerPrefab == null)
		{
			string message = "SpawnerCard is missing spawner";
			a_failCallback(this, message);
		}
	}
	#endregion
}
