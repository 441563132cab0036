/*
 * On-screen rolling log of combat events. Once CombatManager exists, the component follows targets
 * being added and removed. For each target it subscribes to the Actor's stimulus posts and the
 * Controller's hit events. Every event becomes a timestamped line in a queue capped at twenty
 * entries. Update drops lines older than fifteen seconds, and OnGUI draws the rest as striped
 * rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CombatLog : MonoBehaviour
{
    /// <summary>
    /// Time holds the Time.time when the line was added; Update uses it to age the line out.
    /// </summary>
    public class Message
    {
        public float Time;
        public string Text;

        public Message( string a_text, float a_time )
        {
            Text = a_text;
            Time = a_time;
        }
    }

    private List< Targetable > m_targets = new List< Targetable >();
    private Queue< Message > m_messages = new Queue< Message >();
    /// <summary>
    /// Maximum number of lines kept; AddMessage drops the oldest lines to make room.
    /// </summary>
    private int m_messageLimit = 20;
    /// <summary>
    /// Seconds a line stays visible before Update removes it.
    /// </summary>
    private float m_messageLifetime = 15f;

    /// <summary>
    /// Polls each frame because CombatManager may not exist yet. Targets added before the
    /// subscription are never seen.
    /// </summary>
    private IEnumerator Start()
    {
        while ( CombatManager.Instance == null )
        {
            yield return null;
        }

        CombatManager.Instance.OnTargetAdded += OnTargetAdded;
        CombatManager.Instance.OnTargetRemoved += OnTargetRemoved;
    }

    private void OnDestroy()
    {
        // Detaches only if the manager still exists, since there is nothing to detach from
        // otherwise.
        if ( CombatManager.Instance != null )
        {
            CombatManager.Instance.OnTargetAdded -= OnTargetAdded;
            CombatManager.Instance.OnTargetRemoved -= OnTargetRemoved;
        }
    }

    private void Update()
    {
        // Messages are enqueued in time order, so only the front can have expired. The loop stops
        // at the first line younger than the lifetime.
        while ( m_messages.Count > 0 )
        {
            var next = m_messages.Peek();
            if ( Time.time - next.Time >= m_messageLifetime )
            {
                m_messages.Dequeue();
            }
            else
            {
                break;
            }
        }
    }

    private void OnGUI()
    {
        // Styles are rebuilt on every OnGUI call. The negative label margins pack the rows
        // tightly.
        var boxStyle = new GUIStyle( GUI.skin.box );
        boxStyle.margin.top = 0;
        boxStyle.margin.bottom = 0;
        boxStyle.padding.top = 1;
        boxStyle.padding.bottom = 1;
        var labelStyle = new GUIStyle( GUI.skin.label );
        labelStyle.margin.top = -5;
        labelStyle.margin.bottom = -5;

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        {
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();

            var row = 0;
            foreach ( var message in m_messages )
            {
                var baseCol = Color.grey;
                // Even rows use grey and odd rows use grey at half alpha, which gives alternating
                // stripes. The colour is reset to white after each row.
                GUI.backgroundColor = ( row % 2 == 0 ) ? baseCol : new Color( baseCol.r, baseCol.g, baseCol.b, baseCol.a * 0.5f );
                GUILayout.BeginHorizontal( boxStyle );
                GUILayout.Label( message.Text, labelStyle );
                GUILayout.EndHorizontal();
                GUI.backgroundColor = Color.white;
                ++row;
            }

            GUILayout.EndVertical();
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// OnTargetRemoved undoes each subscription made here by looking the components up again, so
    /// they must still be on the target when it is removed.
    /// </summary>
    private void OnTargetAdded( Targetable a_target )
    {
        var actor = a_target.GetComponent< Actor >();
        if ( actor != null )
        {
            actor.OnStimulusPosted += OnStimulusPosted;
        }

        var actorControl = a_target.GetComponent< Controller >();
        if ( actorControl != null )
        {
            actorControl.OnHit += OnHit;
            actorControl.OnHitBy += OnHitBy;
        }

        m_targets.Add( a_target );
    }

    private void OnTargetRemoved( Targetable a_target )
    {
        var actor = a_target.GetComponent< Actor >();
        if ( actor != null )
        {
            actor.OnStimulusPosted -= OnStimulusPosted;
        }

        var actorControl = a_target.GetComponent< Controller >();
        if ( actorControl != null )
        {
            actorControl.OnHit -= OnHit;
            actorControl.OnHitBy -= OnHitBy;
        }

        m_targets.Remove( a_target );
    }

    private void AddMessage( string a_message, GameObject a_owner )
    {
        // Makes room first, so the count never exceeds m_messageLimit after the enqueue.
        while ( m_messages.Count >= m_messageLimit )
        {
            m_messages.Dequeue();
        }

        // A line reads like "12.5: Enemy - Stimulus posted (...)", with the owner's GameObject
        // name after the time.
        var message = new Message( Time.time + ": " + a_owner.name + " - " + a_message, Time.time );
        m_messages.Enqueue( message );
    }

    private void OnStimulusPosted( Actor a_actor, Stimulus a_stimulus, int a_priority )
    {
        AddMessage( "Stimulus posted (" + a_stimulus + ")", a_actor.gameObject );
    }

    private void OnHit( Hit a_hit )
    {
        // Credited to the source of the effect's container, while OnHitBy credits the same hit to
        // the target.
        AddMessage( "Hit " + a_hit.Target.gameObject.name + " with " + a_hit.Effect.Container, a_hit.Effect.Container.Source.gameObject );
    }

    private void OnHitBy( Hit a_hit )
    {
        AddMessage( "Hit By " + a_hit.Effect.Container.Source.gameObject.name + " with " + a_hit.Effect.Container, a_hit.Target.gameObject );
    }
}
