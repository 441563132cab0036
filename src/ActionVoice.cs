/*
 * Plays companion voice lines tied to this action and shows a voice indicator on the actor's model
 * while that companion is speaking. Begin subscribes each configured ActionEvent to another
 * action's begin or complete event, then posts a spawn line unless the combat encounter suppresses
 * companion voice. Process polls the current voice clip on each tick and toggles the indicator
 * only when the speaking state changes. Complete unsubscribes the events and turns the indicator
 * off before the base completion runs.
 */
using UnityEngine;
using Fentera;

public class ActionVoice : Action
{
	public enum ActionEventType
	{
		Begin,
		Complete
	}

	/// <summary>
	/// Links one action's begin or complete event to a voice trigger; the handler unsubscribes
	/// itself after posting, so each subscription yields one line.
	/// </summary>
	[System.Serializable]
	public class ActionEvent
	{
		public Action Action;
		public ActionEventType Type;
		public Voice.Trigger Trigger;

		public void Begin()
		{
			if ( Action )
			{
				switch( Type )
				{
					case ActionEventType.Begin:
					{
						Action.OnBegin += OnEvent;
						break;
					}
					case ActionEventType.Complete:
					{
						Action.OnComplete += OnEvent;
						break;
					}
				}
			}
		}

		public void Complete()
		{
			if ( Action )
			{
				switch( Type )
				{
					case ActionEventType.Begin:
					{
						Action.OnBegin -= OnEvent;
						break;
					}
					case ActionEventType.Complete:
					{
						Action.OnComplete -= OnEvent;
						break;
					}
				}
			}
		}

		private void OnEvent( Action a_action )
		{
			// The companion is taken from the actor of the action that raised the event, not from
			// this action's own actor.
			Companion companion = a_action.Actor.GetComponent<Companion>();
			Voice.Instance.PostTrigger( Trigger, new object[] { companion } );
			Complete();
		}
	}

	[SerializeField] private ActionEvent[] m_actionEvents;

	private bool m_showingIndicator;

	private Companion m_companion;

	private Controller Controller
	{
		get { return Actor.GetComponent<Controller>(); }
	}

	private Model Model
	{
		get { return Controller.Model; }
	}

	private EffectSet EffectSet
	{
		get { return Controller.EffectSet; }
	}

	protected override void Start()
	{
		base.Start();

		m_companion = Actor.GetComponent<Companion>();
	}

	public override bool Begin()
	{
		if ( !base.Begin() )
		{
			return false;
		}

		foreach ( ActionEvent actionEvent in m_actionEvents )
		{
			actionEvent.Begin();
		}

		CombatEncounter encounter = CombatEncounter.Instance;
		if ( encounter != null && !encounter.SuppressCompanionVoice )
		{
			Voice voice = Voice.Instance;
			if ( voice != null )
			{
				voice.PostTrigger( Voice.Trigger.CompanionSpawn, new object[] { m_companion } );
			}
		}

		return true;
	}

	public override bool Process()
	{
		if ( !base.Process() )
		{
			return false;
		}

		Voice voice = Voice.Instance;
		if ( voice != null )
		{
			bool isVoiceOf = false;
			IVoiceClip currentClip = voice.CurrentClip;
			if ( currentClip != null && currentClip.IsPlaying )
			{
				isVoiceOf = m_companion.IsVoiceOf( currentClip );
			}
			// Comparing against the cached flag keeps the start or stop effect from being
			// retriggered on every frame.
			if ( m_showingIndicator != isVoiceOf )
			{
				ShowIndicator( isVoiceOf );
			}
		}

		return true;
	}

	public override void Complete()
	{
		foreach ( ActionEvent actionEvent in m_actionEvents )
		{
			actionEvent.Complete();
		}

		if ( m_showingIndicator )
		{
			ShowIndicator( false );
		}

		base.Complete();
	}

	private void ShowIndicator( bool a_show )
	{
		m_showingIndicator = a_show;
		EffectSet.Trigger( ( !a_show ) ? "indicator_voice_stop" : "indicator_voice_start", Model );
	}
}
