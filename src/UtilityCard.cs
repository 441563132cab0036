/*
 * Implements a Utility card that is equipped to the player when activated and may carry a single
 * objective. Activating it pushes the activation menu if that menu is not already current, then
 * shows a centred zoom whose confirm equips the card. Afterwards it pops the menu only if it
 * pushed it, and ends activation. InitObjective builds the objective channel on equip or load, but
 * only when the serialized objective has a text key. Save and Load carry the channel's state in
 * UtilityCardData. Releasing an equipped card anywhere but the inventory container unequips it
 * instead of taking the base release path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fentera.Data;
using Fentera;

public class UtilityCard : Card, IMetaModifierOwner, IModifierOwner, IEquippableCard
{
	[SerializeField] private List<MetaModifier> m_metaModifiers = new List<MetaModifier>();
	[SerializeField] private UtilityCardData m_cardData = null;

	[SerializeField] private ModifierRef m_modifier = null;
	[SerializeField] private StingType m_sting = StingType.Neutral;
	[SerializeField] private bool m_fullColour = false;

	#region ObjectiveChannel
	[SerializeField, NodeCanvas.Framework.IncludeParseVariables, HideInInspector] private ObjectiveChannel.Objective m_objective = new ObjectiveChannel.Objective();
    #endregion

    public override CardType CardType
	{
		get { return CardType.Utility; }
	}

	public bool FullColour
	{
		get { return m_fullColour; }
	}
	
	#region ObjectiveChannel
	private bool m_isActivationMenuOwner = false;
	private ObjectiveChannel m_objectiveChannel = null;

	public ObjectiveChannel.Objective Objective { get{ return m_objective; } }
	public ObjectiveChannel ObjectiveChannel { get{ return m_objectiveChannel; } }
	public delegate void ObjectiveChannelDelegate(UtilityCard a_utilityCard, ObjectiveChannel a_objectiveChannel);
	public ObjectiveChannelDelegate OnObjectiveChannelInit = null;
    #endregion

    public override IStringLibraryReader CardTypeString
	{
		get { return GlobalStrings.Instance.Special; }
	}

	public override string Sting
	{
		get
		{
			string sting = base.Sting;
			// When the base sting is null or empty, this falls back to the lowercased StingType
			// name; for example, Positive gives "sting_utility_positive".
			return (!string.IsNullOrEmpty(sting)) ? sting : ("sting_utility_" + m_sting.ToString().ToLower());
		}
	}

	public override CardData CardData
	{
		get { return m_cardData; }
		// Data that is not UtilityCardData is stored as null.
		protected set { m_cardData = value as UtilityCardData; }
	}

	public override CardData Save()
	{
		// Channel state is added only while a channel exists.
		UtilityCardData data = new UtilityCardData(base.Save());
		#region ObjectiveChannel
		if (ObjectiveChannel != null) { data.ObjectiveChannel = ObjectiveChannel.Save(); }
		#endregion
		return data;
	}

	public override void Load(CardData a_data)
	{
		base.Load(a_data);
		UtilityCardData data = a_data as UtilityCardData;
		if (data != null)
		{
			#region ObjectiveChannel
			// The channel is rebuilt from the serialized objective before the saved state is
			// applied, so that state is restored only when the objective has a text key.
			InitObjective();
			if(ObjectiveChannel != null && data.ObjectiveChannel != null)
			{
				ObjectiveChannel.Load(data.ObjectiveChannel);
			}
			#endregion
		}
	}

	public override CardData CloneCardData(CardData a_data)
	{
		return new UtilityCardData(a_data);
	}

	public override void ReleaseFromPlayer(CardContainer a_targetContainer, Action<Card> a_callback)
	{
		// An equipped card sent anywhere but the inventory goes through Unequip, whose callback
		// passes on just the card; the base release is skipped.
		if (IsEquipped && a_targetContainer != DeckManager.Instance.InventoryContainer)
		{
			PlayerUtilities.Unequip(this, null, (c, cc) => a_callback(c));
		}
		else
		{
			base.ReleaseFromPlayer(a_targetContainer, a_callback);
		}
	}

	public override void LoadoutActivate()
	{
		PlayerUtilities.Equip(this, null);

		Player.Instance.SeeCard(this);
	}

	protected override void OnActivate(Action<Card> a_callback)
	{
		MenuManager menuManager = MenuManager.Instance;

		// Records whether this card pushed the activation menu, so that OnActivateHandled pops it
		// only in that case. A menu that was already current stays open.
		m_isActivationMenuOwner = MenuManager.Instance.CurrentMenu(menuManager.ActivationMenu.Priority) != menuManager.ActivationMenu;
		if (m_isActivationMenuOwner)
		{
			menuManager.Push(menuManager.ActivationMenu);
		}

		CardZoom.ZoomData data = new CardZoom.ZoomData
		{
			Card = this,
			EventType = typeof(CardEventAddCardToEncounter),
			ConfirmAction = (c) => OnConfirmActivate(c as UtilityCard, a_callback),
			ConfirmText = UIStrings.Instance.Continue,
			InfoPanel = UI2D.Instance.NewCardInfoPanel,
            Position = CardZoom.PositionType.Centre,
            Sting = Sting
        };
		UI3D.Instance.CardZoom.Zoom(data);
	}

	private void OnConfirmActivate(UtilityCard a_card, Action<Card> a_callback)
	{
		if (a_card != null)
		{
			// The card's selection is blocked before equipping, and activation ends only when
			// Equip's callback fires.
			UISelection.BlockSelection(a_card.Selectable);
			PlayerUtilities.Equip(a_card, (c, cc) => OnActivateHandled(a_callback));
		}
		else
		{
			OnActivateHandled(a_callback);
		}
	}

	private void OnActivateHandled(Action<Card> a_callback)
	{
		if (m_isActivationMenuOwner)
		{
			m_isActivationMenuOwner = false;
			MenuManager.Instance.Pop(MenuManager.StackPriority.Primary);
		}
		EndActivate(a_callback);
	}
	
	#region ObjectiveChannel
	public void OnEquipped()
	{		
		InitObjective();
	}

	public void InitObjective()
	{
		if (m_objective.SingleText.HasKey)
		{
			m_objectiveChannel = new ObjectiveChannel();
			// The channel holds this card's one objective at index 0 and takes its string library
			// from the same object.
			m_objectiveChannel.Objectives[0] = m_objective;
			m_objectiveChannel.StringLibrary = GetComponent<StringLibrary>();

			m_objectiveChannel.SetIndex(0);
			
			if (OnObjectiveChannelInit != null)
			{
				OnObjectiveChannelInit(this, m_objectiveChannel);
			}
		}
		else
		{
			// Without a key, any earlier channel is dropped, so Save then writes no channel state.
			m_objectiveChannel = null;
		}
	}
    #endregion
    
    /// <summary>
    /// Checked against the player's utilities data on every read. IsReserved is always false.
    /// </summary>
    public bool		IsEquipped		{ get { return Utilities.Contains(Player.Instance.UtilitiesData, this); } }
	public bool		IsReserved		{ get { return false; } }

	public List<MetaModifier> MetaModifiers
	{
		get { return m_metaModifiers; }
	}

	public enum StingType
	{
		Neutral,
		Positive,
		Negative,
	}

	public ModifierRef Modifier
	{
		get { return m_modifier; }
		set { m_modifier = value; }
	}
}
