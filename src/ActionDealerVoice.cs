/*
 * Posts voice triggers for a companion and shows a speaking indicator while its voice plays. Begin
 * subscribes each configured ActionEvent to the Begin or Complete event of another action, so its
 * trigger is posted when that action fires. Begin also posts a spawn line unless the combat
 * encounter suppresses companion voices. Process compares Voice's current clip with the companion
 * every tick and toggles the indicator effect only when that changes; Complete unsubscribes the
 * events and switches the indicator off.
 */
using System;
using UnityEngine;

public class ActionDealerVoice : Fentera.Action {
	[Serializable]
	public class ActionEvent {
		/// Action to watch event.
		public Fentera.Action Action;
		/// Event type.
		public ActionEventType Type;
		/// Voice trigger.
		public Voice.Trigger Trigger;

        public void Begin() {
            if (Action) {
                switch (Type) {
                case ActionEventType.Begin: Action.OnBegin += OnEvent; break;
                case ActionEventType.Complete: Action.OnComplete += OnEvent; break;
                }
            }
        }
        public void Complete() {
            if (Action) {
                switch (Type) {
                case ActionEventType.Begin: Action.OnBegin -= OnEvent; break;
                case ActionEventType.Complete: Action.OnComplete -= OnEvent; break;
                }
            }
        }
        /// <summary>
        /// Posts the trigger for the companion on the watched action's actor, then unsubscribes, so
        /// each ActionEvent fires at most once between Begin and Complete.
        /// </summary>
        private void OnEvent(Fentera.Action a_action) {
            var actor = a_action.Actor.GetComponent<global::Companion>();
            Voice.Instance.PostTrigger(Trigger, actor);

            // Clean up.
            Complete();
        }
    }

    public enum ActionEventType {
        Begin,
        Complete
    }

    /// Action events.
    [SerializeField] private ActionEvent[] m_actionEvents = null;
    /// Whether is display indicator.
    private bool m_showingIndicator = false;

    /// Controller.
    private Controller Controller { get { return Actor.GetComponent<Controller>(); } }
    /// Model.
    private Model Model { get { return Controller.Model; } }
    /// Effect set.
    private EffectSet EffectSet { get { return Controller.EffectSet; } }

    /// Companion component.
    private DealerCompanion m_companion;

    protected override void Start() {
        base.Start();

        m_companion = Actor.GetComponent<DealerCompanion>();
    }

    #region Implementation

    public override bool Begin() {
        if (!base.Begin())
            return false;

        foreach (var actionEvent in m_actionEvents) {
            actionEvent.Begin();
        }

        // Voices.
        var combatManager = CombatEncounter.Instance;
        // If CombatEncounter.Instance is null, no spawn line is posted.
        if (combatManager != null && !combatManager.SuppressCompanionVoice) {
            var voice = Voice.Instance;
            if (voice != null) {
                voice.PostTrigger(Voice.Trigger.CompanionSpawn, m_companion);
            }
        }

        return true;
    }
    public override bool Process() {
        if (!base.Process())
            return false;

        var voice = Voice.Instance;
        if (voice != null) {
            // Show indicator?
            bool showIndicator = false;
            var clip = voice.CurrentClip;
            if (clip != null && clip.IsPlaying) {
                showIndicator = m_companion.IsVoiceOf(clip);
            }

            // The effect is triggered only when the wanted state differs from m_showingIndicator,
            // so start and stop effects are not retriggered every frame.
            if (m_showingIndicator != showIndicator) {
                ShowIndicator(showIndicator);
            }
        }

        return true;
    }
	public override void Complete() {
		foreach (var actionEvent in m_actionEvents) {
			actionEvent.Complete();
		}

		// Clear indicator.
		if (m_showingIndicator)
			ShowIndicator(false);

		base.Complete();
    }

    /// <summary>
    /// Keeps m_showingIndicator in step with the triggered effect so Complete knows whether a stop
    /// effect is needed.
    /// </summary>
    private void ShowIndicator(bool a_show) {
        m_showingIndicator = a_show;
        EffectSet.Trigger(a_show ? "indicator_voice_start" : "indicator_voice_stop", Model);
    }

    #endregion // Implementation
}
