/*
 * Base action that draws cards from the agent's card source one at a time. Before each draw it
 * runs PrepareDraw, then asks GetCardSource.GetCard for a card that passes CheckConditions,
 * falling back to GetBackupCard. Each drawn card is recorded, written to the target and the target
 * list, and passed through every result filter. Subclasses supply CardType and may override the
 * draw, condition, backup and found hooks. m_usedCards, reset by Init, keeps one card from being
 * drawn twice.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class GetCardsTask : ActionTask<GetCardSource>, ITaskHolder
{
	/// <summary>
	/// Pairs an optional condition with a list; each drawn card that passes is appended as a new
	/// CardLink, and every card is appended when the condition is null.
	/// </summary>
	[Serializable]
	public class ResultFilter
	{
		public string info
		{
			get
			{
				var conditions = "All";
				if (Condition != null)
				{
					conditions = Condition.summaryInfo;
				}
				return string.Format("{0} store in {1}", conditions, Target);
			}
		}

		[SerializeField, HideInInspector]
		public ConditionTask Condition;

		[SerializeField, HideInInspector]
		public BBParameter<List<CardLink>> Target = new BBParameter<List<CardLink>>();

		public static void Filter(ResultFilter a_resultFilter, Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
		{
			var result = a_resultFilter.Check(a_agent, a_blackboard, a_nestedBlackboards);
			if (result)
			{
				a_resultFilter.Target.value.Add(new CardLink(a_agent.Component as Card));
			}
		}

		public override string ToString()
		{
			if (Condition != null)
				return Condition.summaryInfo;
			return "<i>Result Filter</i>";
		}

		public bool Check(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
		{
			return Condition == null || Condition.CheckCondition(a_agent, a_blackboard, a_nestedBlackboards);
		}
	}

	protected abstract CardType CardType { get; }

	protected virtual bool IncludeFallback
	{
		// Fallback sources are searched only for a non-negative count and an agent that allows
		// fallback.
		get { return agentObject != null && agentObject.AllowFallback && m_num >= 0; }
	}

	#region Fields

	[SerializeField, HideInInspector]
	public BBParameter<int> m_num = 1;

	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_target = new BBParameter<CardLink>();

	[SerializeField, HideInInspector]
	public BBParameter<List<CardLink>> m_targetList = new BBParameter<List<CardLink>>();

	/// <summary>
	/// When set, Init has the agent cache the cards that match CheckConditions; otherwise it clears
	/// any cached list.
	/// </summary>
	[SerializeField, HideInInspector]
	public BBParameter<bool> m_optimisedSearch = new BBParameter<bool>();

	[SerializeField, HideInInspector]
	[IncludeParseVariables]
	public List<ResultFilter> m_resultFilters = new List<ResultFilter>();

	private List<Card> m_usedCards = new List<Card>();

	#endregion

	protected BBParameter<CardLink> Target
	{
		get { return m_target; }
	}

	protected BBParameter<List<CardLink>> TargetList
	{
		get { return m_targetList; }
	}

	public override IEnumerable<string> IconNames
	{
		get { yield return "task_getcard"; }
	}

	private bool CanGetNextCard
	{
		get
		{
			var player = Player.Instance;
			// Drawing stops once the player's health is zero or below.
			if (player.Health.Get() <= 0)
			{
				return false;
			}

			// Example: with m_num at 2, the third check sees two used cards and stops; with -1
			// this limit never applies.
			if (m_num >= 0 && m_usedCards.Count >= m_num)
			{
				return false;
			}

			// PrepareDraw runs here before every draw, so subclasses can set up each draw or
			// refuse further draws.
			if (!PrepareDraw())
			{
				return false;
			}

			return true;
		}
	}

	protected override string info
	{
		get
		{
			var info = m_num.ToString();
			if (m_num.value < 0)
			{
				info = "all";
			}

			BBParameter target = m_target;
			if (target.isNull || target.isNone)
			{
				target = m_targetList;
			}

			return string.Format("Get {0} Cards from {1}\nStore in {2}{3}", info, agentInfo, target, ResultFilterInfo);
		}
	}

	private string ResultFilterInfo
	{
		get
		{
			if (m_resultFilters.Count > 0)
			{
				string output = "\n\nResult Filters:\n";
				for (var i = 0; i < m_resultFilters.Count; i++)
				{
					output += m_resultFilters[i].info + "\n";
				}
				return output;
			}
			return string.Empty;
		}
	}

	protected override void OnValidate(ITaskSystem newOwnerSystem)
	{
		base.OnValidate(newOwnerSystem);
		if (agentObject == null)
		{
			if (OverrideAgent == null || OverrideAgent.isNull)
			{
				AgentIsOverride = true;
				OverrideAgent.useBlackboard = true;
				// When the task has no agent and no override, it is pointed at a global blackboard
				// variable as its default card source.
				var cardSources = NodeCanvas.Framework.GlobalBlackboard.Find("GetCardSources");
				var variable = cardSources.GetVariable("DefaultAndDiscard", null);
				OverrideAgent.name = cardSources.name + "/" + variable.name;
			}
		}
	}

	protected override void OnExecute()
	{
		Init(m_usedCards);

		// The loop body is empty because GetNextCard does all the work; the loop ends at the first
		// null draw.
		for (var draw = GetNextCard(); draw != null; draw = GetNextCard())
		{
			// Do nothing
		};

		EndAction(true);
	}

	protected virtual void Init(List<Card> a_usedCards)
	{
		a_usedCards.Clear();
		if (m_optimisedSearch.value)
		{
			agentObject.CacheCardList(agentObject, CardType, a_card => this.CheckConditions(a_card, m_usedCards));
		}
		else
		{
			agentObject.ClearCachedCardList();
		}
	}

	protected virtual bool PrepareDraw()
	{
		return true;
	}

	protected virtual Card GetBackupCard()
	{
		return null;
	}

	protected virtual void OnCardFound()
	{
	}

	protected virtual bool CheckConditions(Card a_card, List<Card> a_usedCards)
	{
		if (a_usedCards.ContainsRef(a_card))
		{
			return false;
		}

		// Cards already in the target list are rejected, including any left there by earlier runs,
		// compared by resolved reference.
		if (!m_targetList.isNone && !m_targetList.isNull)
		{
			for (var i = 0; i < m_targetList.value.Count; i++)
			{
				if (m_targetList.value[i].Resolve() == a_card)
				{
					return false;
				}
			}
		}
		return true;
	}

	private Card GetNextCard()
	{
		Card nextCard = null;
		if (CanGetNextCard)
		{
			nextCard = GetCardSource.GetCard(agentObject, CardType, a_card => this.CheckConditions(a_card, m_usedCards), IncludeFallback);
			if (nextCard == null)
			{
				nextCard = GetBackupCard();
			}

			if (nextCard != null)
			{
				m_usedCards.Add(nextCard);
				// The single target is overwritten on each draw, so it ends up holding the last
				// card.
				if (m_target != null)
				{
					m_target.value = new CardLink(nextCard);
				}

				if (m_targetList != null && m_targetList.value != null)
				{
					m_targetList.value.Add(new CardLink(nextCard));
				}

				if (m_resultFilters.Count > 0)
				{
					var agent = NodeCanvas.Framework.Agent.Make(nextCard);
					for (int i = 0; i < m_resultFilters.Count; ++i)
					{
						ResultFilter.Filter(m_resultFilters[i], agent, blackboard, nestedBlackboards);
					}
				}

				OnCardFound();
			}
		}

		return nextCard;
	}

	public virtual IEnumerable<Task> Tasks
	{
		get
		{
			// Exposes each filter condition and the tasks nested inside it, so holders can walk
			// them.
			if (m_resultFilters != null)
			{
				for (int i = 0; i < m_resultFilters.Count; i++)
				{
					var resultFilter = m_resultFilters[i];
					if (resultFilter.Condition != null)
					{
						yield return resultFilter.Condition;

						foreach (var task in Task.GetTasks(resultFilter.Condition))
						{
							yield return task;
						}
					}
				}
			}
		}
	}
}
