/*
 * Runs a fortune card's NodeCanvas action and reports back through a callback once the action has
 * finished and at least half a second has passed. The action is stored both as an object and as a
 * JSON string, and is deserialized either on load or lazily on first access, depending on the
 * serializer's runtime setting. Execute enables the component so Update can drive the card
 * processor and end a pending minimum wait. Keywords from the action, or from its list of actions,
 * choose the activation effect name. The component also answers the owner, blackboard, stat,
 * string library and card queries that its tasks make.
 */
using ParadoxNotion;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Fortune : MonoBehaviour, ISerializationCallbackReceiver, NodeCanvas.Framework.ITaskSystem, IKeywordOwner, ITaskHolder, IStatModSource, ICardProcessorOwner, IStringLibraryProxy, IStringLibraryOwner, ICardTaskSystem
{
	[SerializeField]
	private ActionTask m_actionTask;
	[SerializeField, HideInInspector]
	private string m_actionTaskString;

	[SerializeField]
	private string m_customEffect = string.Empty;

	private float m_timeStarted;
	private System.Action m_callback;
	private bool m_waitingForMinExecuteDuration;

	private CardProcessor m_cardProcessor = new CardProcessor();

	public ActionTask ActionTask
	{
		get
		{
			// This lazy path runs under exactly the condition in which OnAfterDeserialize skips
			// deserializing, so the task is built once, on first use.
			if (m_actionTask == null && !string.IsNullOrEmpty(m_actionTaskString) && JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0)
			{
				m_actionTask = JSONSerializer.Deserialize<ActionTask>(m_actionTaskString);
			}
			return m_actionTask;
		}
		set
		{
			m_actionTask = value;
		}
	}

	private float MinExecuteDuration { get { return 0.5f; } }

	private void Awake()
	{
		// The component stays disabled, so Update does not run, until Execute switches it on.
		enabled = false;

		SendTaskOwnerDefaults();
	}

	private void Update()
	{
		m_cardProcessor.Update();

		// This ends a completion that arrived too early: an action finishing after 0.2 s is
		// completed here once 0.5 s have passed.
		if (m_waitingForMinExecuteDuration && elapsedTime >= MinExecuteDuration)
		{
			OnExecuteComplete(true);
		}
	}

	/// <summary>
	/// Returns true only when a real, non-missing action was started. In every other case the card
	/// still completes through the same minimum-duration path.
	/// </summary>
	public bool Execute(System.Action a_callback)
	{
		enabled = true;
		m_timeStarted = Time.time;
		m_callback = a_callback;

		if (ActionTask != null)
		{
			if (ActionTask is MissingAction)
			{
				Debug.LogError("Card->ExecuteAction() - card (" + DebugUtils.GetGameObjectPathAndName(gameObject) + ") is trying to execute missing ActionTask (" + ActionTask.name + ")");
			}
			else
			{
				ActionTask.ExecuteAction(Agent.Make(this), OnExecuteComplete);
				return true;
			}
		}

		// The elapsed time here is about zero, so completion is deferred to Update after 0.5 s
		// rather than firing the callback at once.
		OnExecuteComplete(true);

		return false;
	}

	private void OnExecuteComplete(bool a_success)
	{
		// For showing narrator messages (wait until they're done).
		if (elapsedTime >= MinExecuteDuration)
		{
			Complete();
		}
		else
		{
			m_waitingForMinExecuteDuration = true;
		}
	}

	/// <summary>
	/// This is the single exit point. It disables Update and clears the waiting flag before
	/// invoking the callback, and drops the callback afterwards so it fires once per Execute.
	/// </summary>
	private void Complete()
	{
		enabled = false;
		m_waitingForMinExecuteDuration = false;

		if (m_callback != null)
		{
			m_callback();
		}

		m_callback = null;
	}

	public string GetActivateEffect(FortuneCard.FortuneType a_fortuneType, bool a_useSmallEffect)
	{
		// A custom effect overrides the keyword lookup and the Pain suffix.
		if (!string.IsNullOrEmpty(m_customEffect))
		{
			return m_customEffect;
		}

		string effect = string.Empty;

		// Only the first keyword decides the effect. Keywords from the task itself come before
		// those from list entries.
		switch (Keywords.FirstOrDefault())
		{
			case Keyword.Gold:
				effect = "trait_activate_gold" + (!a_useSmallEffect ? string.Empty : "_small");
				break;

			case Keyword.Food:
				effect = "trait_activate_food";
				break;

			case Keyword.Health:
				effect = "trait_activate_health";
				break;

			case Keyword.MaxHealth:
				effect = "trait_activate_maxhealth";
				break;
		}

		// For example, Gold with a small effect in a Pain fortune gives
		// "trait_activate_gold_small_lose".
		if (a_fortuneType == FortuneCard.FortuneType.Pain)
		{
			effect += "_lose";
		}

		return effect;
	}

	public IFortuneTask GetIFortuneTask()
	{
		if (ActionTask == null)
		{
			return null;
		}

		// A list is searched for its first entry that implements IFortuneTask. The list object
		// itself is not tested.
		ActionList actionList = ActionTask as ActionList;
		if (actionList != null)
		{
			ActionTask fortuneTask = actionList.actions.FirstOrDefault(t => t is IFortuneTask);
			if (fortuneTask != null)
			{
				return fortuneTask as IFortuneTask;
			}
		}
		else
		{
			IFortuneTask fortuneTask = ActionTask as IFortuneTask;
			if (fortuneTask != null)
			{
				return fortuneTask;
			}
		}

		return null;
	}


	#region NodeCanvas Interface

	public void OnBeforeSerialize()
	{

	}

	public void OnAfterDeserialize()
	{
		if( string.IsNullOrEmpty(m_actionTaskString) ) {
			return;
		}

		// In this case the getter deserializes on demand instead.
		if( JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0 ) {
			return;
		}

		m_actionTask = JSONSerializer.Deserialize<ActionTask>(m_actionTaskString);
	}

	public Agent agent
	{
		get
		{
			return Agent.Make(this);
		}
	}

	public IBlackboard blackboard
	{
		get
		{
			return GetComponent<IBlackboard>();
		}
	}

	public List<IBlackboard> nestedBlackboards
	{
		get
		{
			return null;
		}
	}

	public float elapsedTime
	{
		get
		{
			return Time.time - m_timeStarted;
		}
	}

	public Object baseObject
	{
		get
		{
			return this;
		}
	}

	public void SendTaskOwnerDefaults()
	{
		// Every task, including nested ones, is told that this component owns it. Awake calls this
		// so the tasks can reach the owner before they run.
		foreach (Task task in Tasks)
		{
			task.SetOwnerSystem(this);
		}
	}

	public void SendEvent(EventData eventData)
	{
		if (eventData != null)
		{
			Agent agent = this.agent;
			if (!agent.IsNull)
			{
				this.agent.gameObject.SendMessage("OnCustomEvent", eventData, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	#endregion

	//IKeyowrdOwner
	public IEnumerable<Keyword> Keywords
	{
		get
		{
			IKeywordOwner keywordOwner = ActionTask as IKeywordOwner;
			if (keywordOwner != null)
			{
				foreach (Keyword keyword in keywordOwner.Keywords)
				{
					yield return keyword;
				}
			}
			
			// A task that is both a keyword owner and an action list contributes its own keywords
			// and then those of each entry.
			ActionList actionList = ActionTask as ActionList;
			if (actionList != null)
			{
				for (int i = 0; i < actionList.actions.Count; ++i)
				{
					IKeywordOwner action = actionList.actions[i] as IKeywordOwner;
					if (action != null)
					{
						foreach (Keyword keyword in action.Keywords)
						{
							yield return keyword;
						}
					}
				}
			}
		}
	}

	//ITaskHolder
	public IEnumerable<Task> Tasks
	{
		get
		{
			if (ActionTask != null)
			{
				yield return ActionTask;
				// The root task is yielded first, followed by the tasks that NodeCanvas finds
				// inside it.
				foreach(Task task in NodeCanvas.Framework.Task.GetTasks(ActionTask))
				{
					yield return task;
				}
			}
		}
	}

	// IStatModSource
	public IStatModSource StatModSource
	{
		get
		{
			// A sibling Card supplies the stat source when present. Otherwise this component acts
			// as its own source.
			Card	card = GetComponent<Card>();
			if (card != null)
			{
				return card.StatModSource;
			}
			return this;
		}
	}

	// ICardProcessorOwner
	public CardProcessor CardProcessor
	{
		get
		{
			return m_cardProcessor;
		}
	}

	// IStringLibraryProxy
	public StringLibrary StringLibrary
	{
		get
		{
			return GetComponent<StringLibrary>();
		}
	}

	public IEnumerable<StringLibrary> ProxyStringLibraries
	{
		get
		{
			yield return FortuneStringLibrary.Instance;
		}
	}

	// ICardTaskSystem
	public Card Card
	{
		get
		{
			return GetComponent<Card>();
		}
	}
}
