using NodeCanvas.Framework;
using ParadoxNotion.Design;

// Sends the agent card to a container (TargetContainer) and ends when it has arrived; with no card it just ends.
public abstract class SendCardTask : ActionTaskCard
{
	protected abstract CardContainer TargetContainer { get; }

	/// <summary>
	/// Card is read once so the check and the send see the same card. Without a card the action
	/// ends at once; with one, it ends only in the callback, so the task keeps running until the
	/// card has arrived.
	/// </summary>
	protected override void OnExecute()
	{
		Card card = Card;
		if (card != null)
		{
			SendCard(card);
		}
		else
		{
			EndAction();
		}
	}

	/// <summary>
	/// An override must end the action once the card has been moved, or the task never finishes.
	/// </summary>
	protected virtual void SendCard(Card a_card)
	{
		global::Card.Deal(a_card, TargetContainer, delegate
		{
			EndAction();
		});
	}
}

// Sends the card back to the deck of its type.
[Name("Send Card to Deck")]
[Category("Card")]
public class SendCardToDeckTask : SendCardTask
{
	protected override CardContainer TargetContainer
	{
		// The target depends on the agent card itself, so it is looked up at each send.
		get { return DeckManager.Instance.GetDefaultContainer(Card); }
	}

	protected override string info
	{
		get { return "Send " + agentInfo + " to its Deck"; }
	}
}

// Banishes the card: it goes to the banish deck, out of the run.
[Name("Banish Card")]
[Category("Card")]
public class BanishCardTask : SendCardTask
{
	protected override CardContainer TargetContainer
	{
		get { return DeckManager.Instance.BanishDeck; }
	}

	/// <summary>
	/// Goes through Card.Banish rather than Deal; the callback is what ends the action.
	/// </summary>
	protected override void SendCard(Card a_card)
	{
		global::Card.Banish(new Card.DealData
		{
			Card = a_card,
			Callback = delegate { EndAction(); }
		});
	}

	protected override string info
	{
		get { return "Banish " + agentInfo; }
	}
}

// Sends the card to a container, or to the deck of its type when m_useDefault is set.
[Name("Add Card to Container")]
[Category("Card")]
public class AddCardToContainerTask : SendCardTask
{
	[UnityEngine.SerializeField, UnityEngine.HideInInspector]
	public BBParameter<CardContainer> m_container = new BBParameter<CardContainer>();

	[UnityEngine.SerializeField, UnityEngine.HideInInspector]
	public BBParameter<bool> m_useDefault = new BBParameter<bool>();

	protected override CardContainer TargetContainer
	{
		// m_useDefault wins: when it is set, m_container is not read.
		get { return m_useDefault.value ? DeckManager.Instance.GetDefaultContainer(Card) : m_container.value; }
	}

	protected override string info
	{
		get { return "Add " + agentInfo + " to " + (m_useDefault.value ? "its Deck" : m_container.ToString()); }
	}
}

// Adds the card to the encounter: it is activated there (an encounter card runs, a blessing or an equipment is
// shown and taken), with the config of m_configs made for its kind (its ActivationConfigType), if any.
[Name("Add Card to Encounter Container")]
[Category("Card")]
public class AddCardToEncounterContainerTask : SendCardTask
{
	[UnityEngine.SerializeField, UnityEngine.HideInInspector]
	public System.Collections.Generic.List<CardActivationConfig> m_configs = new System.Collections.Generic.List<CardActivationConfig>();

	protected override CardContainer TargetContainer
	{
		get { return DeckManager.Instance.EncounterContainer; }
	}

	protected override void SendCard(Card a_card)
	{
		// Takes the first config whose runtime type is exactly the card's ActivationConfigType; a
		// subclass does not match and null entries are skipped. With no match, config is null and
		// is passed on as null.
		CardActivationConfig config = m_configs.Find(c => c != null && c.GetType() == a_card.ActivationConfigType);
		global::Card.Activate(a_card, config, CardProcessor.GetOwner(ownerSystem), delegate { EndAction(); });
	}

	protected override string info
	{
		get { return "Add " + agentInfo + " to the Encounter"; }
	}
}
