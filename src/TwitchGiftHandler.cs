/*
 * Grants viewer-voted gifts on a fixed cadence of travel events. The handler registers with the
 * event manager for the travel event. Each Trigger call makes sure a gift vote exists and advances
 * a counter. When the counter reaches the interval, it resets the counter and applies the vote's
 * result: it either creates and activates a marked card, or toggles a dealer hat flag named by the
 * option's command. A new random vote then starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fentera;

public class TwitchGiftHandler : MonoBehaviour, IEventListener, ICardProcessorOwner
{
	/// <summary>
	/// One entry a vote can offer, pairing an optional card with an amount, a keyword and a command
	/// string.
	/// </summary>
	[System.Serializable]
	public class Option
	{
		[SerializeField]
		CardLink m_card;

		[SerializeField]
		int m_amount;

		[SerializeField]
		Keyword m_keyword;

		[SerializeField]
		string m_command;

		public Card Card
		{
			get { return m_card.Resolve(); }
		}

		public int Amount
		{
			get { return m_amount; }
		}

		public Keyword Keyword
		{
			get { return m_keyword; }
		}

		public string Command
		{
			get { return m_command; }
		}

		/// <summary>
		/// Gives a localized label for the keyword. Helmet shows the quoted command instead, and
		/// any other keyword throws NotSupportedException.
		/// </summary>
		public string Name
		{
			get 
			{
				GlobalStrings strings = GlobalStrings.Instance;
				switch (m_keyword)
				{
					case Keyword.Blessing: return strings.Blessing.GetValue(strings.StringLibrary);
					case Keyword.Curse: return strings.Curse.GetValue(strings.StringLibrary);
					case Keyword.Health: return strings.Life.GetValue(strings.StringLibrary);
					case Keyword.MaxHealth: return strings.MaxLife.GetValue(strings.StringLibrary);
					case Keyword.Gold: return strings.Gold.GetValue(strings.StringLibrary);
					case Keyword.Food: return strings.Food.GetValue(strings.StringLibrary);
					case Keyword.Helmet:
						return "\"" + m_command + "\"";
				}
				throw new System.NotSupportedException();
			}
		}
	}

	public delegate void GiftDelegate();


	[SerializeField]
	int m_giftInterval = 10;

	[SerializeField]
	int m_giftOptionCount = 3;

	[SerializeField]
	Option[] m_giftOptions;


	/// <summary>
	/// The bindings are built lazily and rebuilt whenever the list is empty, always with one
	/// binding to SimpleEventOnTravel.
	/// </summary>
	List<EventListener.EventBinding> m_eventBindings; public GameObject GameObject { get { return gameObject; } } public List<EventListener.EventBinding> EventBindings { get { if (m_eventBindings == null || m_eventBindings.Count == 0) { m_eventBindings = new List<EventListener.EventBinding>(); m_eventBindings.Add(new EventListener.EventBinding(typeof(SimpleEventOnTravel), 0)); } return m_eventBindings; } }

	GiftDelegate m_onGiftCounterChanged;
	public GiftDelegate OnGiftCounterChanged
	{
		get { return m_onGiftCounterChanged; }
		set { m_onGiftCounterChanged = value; }
	}

	int m_giftCounter;
	public int GiftCounter
	{
		get { return m_giftCounter; }
	}

	public int GiftInterval
	{
		get { return m_giftInterval; }
	}

	CardProcessor m_cardProcessor = new CardProcessor();
	public CardProcessor CardProcessor
	{
		get { return m_cardProcessor; }
	}

	void Update()
	{
		m_cardProcessor.Update();
	}

	public void Subscribe()
	{
		if (EventManager.Instance)
			EventManager.Instance.Subscribe(this);

		// A fresh subscription counts travel events from zero again.
		m_giftCounter = 0;
	}

	public void Unsubscribe()
	{
		EventManager.Unsubscribe(this);

		TwitchManager twitch = TwitchManager.Instance;
		if (twitch)
			twitch.StopGiftVote();
	}

	/// <summary>
	/// Draws each slot uniformly with replacement, so the same option can appear more than once;
	/// with a count of 3 and five options, three independent picks are made. A count of zero or
	/// less starts no vote.
	/// </summary>
	void UpdateGiftOptions()
	{
		List<Option> options = new List<Option>();
		for (int i=0; i<m_giftOptionCount; ++i)
		{
			int optionIndex = UnityEngine.Random.Range(0, m_giftOptions.Length);
			Option option = m_giftOptions[optionIndex];
			options.Add(option);
		}

		if (options.Count > 0)
			TwitchManager.Instance.StartGiftVote(options);
	}

	/// <summary>
	/// Starts the next vote before reporting success to the event system.
	/// </summary>
	void OnGiftActivated(System.Action<bool> a_callback)
	{
		UpdateGiftOptions();
		a_callback.Invoke(true);
	}



	public bool IsSilent(NodeCanvas.Framework.Agent a_agent)
	{
		return true;
	}

	public bool CanTrigger(NodeCanvas.Framework.Agent a_agent)
	{
		return TwitchManager.Instance.CanVoteOnGift;
	}

	public void Trigger(NodeCanvas.Framework.Agent a_agent, IEventTriggerContext a_context, System.Action<bool> a_callback)
	{
		// Creates a vote on demand so the first trigger has one to read.
		TwitchManager.Vote vote = TwitchManager.Instance.GiftVote;
		if (vote == null)
		{
			UpdateGiftOptions();
			vote = TwitchManager.Instance.GiftVote;
		}

		// With an interval of 10, triggers one to nine only invoke the callback, and the tenth
		// resets the counter and grants the gift.
		++m_giftCounter;
		if (m_giftCounter >= m_giftInterval)
		{
			m_giftCounter = 0;

			// A missing vote or result grants nothing, but a new vote is still started.
			TwitchManager.VoteOption option = vote == null ? null : vote.Result;
			if (option != null && option.Card != null)
			{
				CardContainer container = DeckManager.Instance.GetDefaultContainer(option.Card.CardType);
				Card card = Card.Create(option.Card, container, true);
				card.CardData.InstantiatedOnDemand = true;

				card.CardData.KeyData.SetInt("TwitchGift", 1);
				card.SetMark(TwitchManager.Instance.CardMark);
				// The event's callback waits until the card's activation finishes; then the next
				// vote starts.
				Card.Activate(card, this, (Card c) => { OnGiftActivated(a_callback); });
			}
			else
			{
				if (option != null)
				{
					Option giftOption = option.Data as Option;
					if (giftOption != null && !string.IsNullOrEmpty(giftOption.Command))
					{
						string command = giftOption.Command;
						// Each known command flips one dealer hat flag, so winning it again turns
						// the hat off. Unknown commands change nothing.
						switch (command)
						{
							case "gooddaysir":
								{
									Dealer.TwitchTophatOn = !Dealer.TwitchTophatOn;
									break;
								}
							case "spyvsspy":
								{
									Dealer.TwitchTallHatOn = !Dealer.TwitchTallHatOn;
									break;
								}
							case "yohoho":
								{
									Dealer.TwitchTricornHatOn = !Dealer.TwitchTricornHatOn;
									break;
								}
							case "loxley":
								{
									Dealer.TwitchBycoketHatOn = !Dealer.TwitchBycoketHatOn;
									break;
								}
							case "kingforaday":
								{
									Dealer.TwitchCrownHatOn = !Dealer.TwitchCrownHatOn;
									break;
								}
						}
					}
				}

				OnGiftActivated(a_callback);
			}
		}
		else 
			a_callback.Invoke(true);

		// Listeners are notified after every trigger, whether or not a gift was granted.
		if (m_onGiftCounterChanged != null)
			m_onGiftCounterChanged.Invoke();
	}
}
