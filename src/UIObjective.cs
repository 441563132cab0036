/*
 * Displays one objective as a label with an icon sprite, one strikethrough bar per text line and
 * colour tweens, and animates itself in and out. SetObjective binds the objective, subscribes to
 * its state event and renders it once. LateUpdate then checks the objective's text every frame and
 * re-renders when the text object is replaced or its variables change, firing increase or decrease
 * effects at the changed value's position in the label. State changes recolour the label and bars,
 * and a failed or complete state plays the bars across each line. DetachObjective must run before
 * the objective is dropped, and TransitionOut destroys this GameObject once the reverse tween
 * finishes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIObjective : MonoBehaviour
{
    [SerializeField]
    private UILabel m_label = null;

    [SerializeField]
    private UISprite m_sprite = null;

    [SerializeField]
    private UIObjectiveStrikethrough m_strikethroughPrefab = null;

    [SerializeField]
    private UITweener m_tweener = null;

    [SerializeField]
    private Color m_inProgressColour = Color.white;

    [SerializeField]
    private Color m_failColour = Color.white;

    [SerializeField]
    private Color m_completeColour = Color.white;

    [SerializeField]
    private TweenColor[] m_tweenColours = null;

    /// <summary>
    /// One bar per non-empty rendered label line, kept in line order; BuildStrikethroughs grows or
    /// shrinks this list to match the line count.
    /// </summary>
    private List<UIObjectiveStrikethrough> m_strikethroughs = new List<UIObjectiveStrikethrough>();

    private ObjectiveChannel.Objective m_objective = null;

    private StringLibrary m_stringLibrary = null;

    /// <summary>
    /// The text object drawn last; LateUpdate compares it with the objective's current text to tell
    /// when the text has been replaced.
    /// </summary>
    private VariableString m_lastVariableString = null;

    /// <summary>
    /// Supplied by the owning channel; ShowChanges uses it to decide whether a rising value counts
    /// as an increase (Incremental) or a falling one does (Decremental).
    /// </summary>
    private ObjectiveChannel.VariableBehaviourType m_variableBehaviour;

    private void OnEnable()
    {
        // Re-renders on enable, because LateUpdate does not run while the component is disabled
        // and the label may be stale.
        if (m_objective != null)
        {
            OnObjectiveUpdated();
        }
    }

    private void LateUpdate()
    {
        if (m_objective != null)
        {
            // The text object was replaced, so the changes are diffed between old and new strings
            // here, before OnObjectiveUpdated overwrites m_lastVariableString.
            if (m_objective.Text != m_lastVariableString)
            {
                List<VariableString.Change> changes = VariableString.GetVariableChanges(m_lastVariableString, m_objective.Text);

                OnObjectiveUpdated();

                if (changes.Count > 0)
                {
                    ShowChanges(changes);
                }
            }
            else
            {
                // Same text object: only re-render when it reports pending variable changes, so an
                // unchanged objective does not rebuild the label every frame.
                List<VariableString.Change> changes = m_objective.Text.GetVariableChanges();

                if (changes.Count > 0)
                {
                    OnObjectiveUpdated();

                    ShowChanges(changes);
                }
            }
        }
    }

    private void OnDestroy()
    {
        DetachObjective();
    }

    public void SetObjective(ObjectiveChannel.Objective a_objective, ObjectiveChannel.VariableBehaviourType a_variableBehaviour, StringLibrary a_stringLibrary)
    {
        UIManager.Instance.TriggerEffect("objective_new");
        m_stringLibrary = a_stringLibrary;

        m_objective = a_objective;
        // DetachObjective is the only place this handler is removed, so bind an instance to one
        // objective at a time.
        m_objective.OnSetState += OnObjectiveStateSet;

        m_sprite.spriteName = m_objective.SpriteName;
        m_variableBehaviour = a_variableBehaviour;

        // Text is rendered before the state is applied so that the bars exist by the time the
        // state handler hides, recolours or plays them.
        OnObjectiveUpdated();
        OnObjectiveStateSet(m_objective.State);
    }

    public void DetachObjective()
    {
        if (m_objective != null)
        {
            m_objective.OnSetState -= OnObjectiveStateSet;
            // Once the reference is cleared, LateUpdate and OnEnable stop touching the objective,
            // and the label keeps its last text.
            m_objective = null;
        }
    }

    private void OnObjectiveUpdated()
    {
        // The label text must be set before BuildStrikethroughs, which splits
        // m_label.processedText into lines.
        UIUtils.SetLabelText(m_label, m_objective.Text, m_stringLibrary);
        m_lastVariableString = m_objective.Text;

        BuildStrikethroughs();

        m_sprite.ResetAndUpdateAnchors();
    }

    private void OnObjectiveStateSet(ObjectiveChannel.Objective.StateType a_state)
    {
        // Rebuilds first so the bar count matches the current lines before they are recoloured or
        // played; states outside this switch leave the colour as it is.
        BuildStrikethroughs();
        switch(a_state)
        {
            case ObjectiveChannel.Objective.StateType.InProgress:
            {
                SetInProgress();
                break;
            }
            case ObjectiveChannel.Objective.StateType.Failed:
            {
                SetFailed();
                break;
            }
            case ObjectiveChannel.Objective.StateType.Complete:
            {
                SetComplete();
                break;
            }
        }
    }

    [ContextMenu("Set In Progress")]
    private void SetInProgress()
    {
        for (int i = 0; i < m_strikethroughs.Count; i++)
        {
            m_strikethroughs[i].Hide();
        }

        SetColour(m_inProgressColour);
    }

    [ContextMenu("Set Failed")]
    private void SetFailed()
    {
        UIManager.Instance.TriggerEffect("objective_failed");

        SetColour(m_failColour);
        // The colour is set before playing, so the bars grow in the failure colour.
        PlayStrikethrough();
    }

    [ContextMenu("Set Complete")]
    private void SetComplete()
    {
        UIManager.Instance.TriggerEffect("objective_complete");

        SetColour(m_completeColour);
        PlayStrikethrough();
    }
    
    public void TransitionIn(float a_delay)
    {
        // The delay lets a new entry wait for the outgoing entry's reverse tween;
        // UIObjectiveChannel passes that tween's duration here.
        m_tweener.delay = a_delay;
        m_tweener.ResetToBeginning();
        m_tweener.PlayForward();
    }

    public float TransitionOut(EventDelegate.Callback a_callback)
    {
        m_tweener.delay = 0f;
        m_tweener.PlayReverse();
        // The finish callback destroys this object and then runs the caller's callback; the
        // returned duration lets the caller delay the next entry.
        m_tweener.SetOnFinished(() => OnTransitionOut(a_callback));

        return m_tweener.duration;
    }

    private void OnTransitionOut(EventDelegate.Callback a_callback)
    {
        // Destroyed immediately, so the callback runs after this object has already left the
        // hierarchy.
        DestroyImmediate(gameObject);

        if (a_callback != null)
        {
            a_callback();
        }
    }

    /// <summary>
    /// Yields every configured tween, then the label's own TweenColor if it has one.
    /// </summary>
    private IEnumerable<TweenColor> GetTweenColours()
    {
        for (int i = 0; i < m_tweenColours.Length; i++)
        {
            yield return m_tweenColours[i];
        }

        TweenColor labelColour = m_label.GetComponent<TweenColor>();
        if (labelColour != null)
        {
            yield return labelColour;
        }
    }

    private void SetColour(Color a_colour)
    {
        // Update strikethroughs
        for (int i = 0; i < m_strikethroughs.Count; i++)
        {
            m_strikethroughs[i].SetColour(a_colour);
        }

        // Update tweening colours
        foreach (TweenColor tweenColour in GetTweenColours())
        {
            // Each target gets a 0.3-second tween toward the new colour.
            TweenColor.Begin(tweenColour.gameObject, 0.3f, a_colour);
        }
    }

    private void BuildStrikethroughs()
    {
        // Blank lines are dropped, so no bar is made for them, and lines[i] pairs with
        // m_strikethroughs[i].
        string[] lines = m_label.processedText.Split(new[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);

        // Remove from end
        if (lines.Length < m_strikethroughs.Count)
        {
            // Iterates backwards so RemoveAt never shifts an index still to be visited; for
            // example, with 4 bars and 2 lines it removes index 3, then index 2.
            for (int i = m_strikethroughs.Count - 1; i >= lines.Length; i--)
            {
                ObjectUtils.Destroy(m_strikethroughs[i].gameObject);
                m_strikethroughs.RemoveAt(i);
            }
        }
        // Add to end
        else if (lines.Length > m_strikethroughs.Count)
        {
            // New bars continue below the existing ones, starting at the first line that has no
            // bar.
            int lineOffset = m_strikethroughs.Count;

            while (m_strikethroughs.Count < lines.Length)
            {
                int lineHeight = m_label.fontSize + m_label.spacingY;
                float halfFontHeight = m_label.fontSize * 0.5f;
                // For example, with fontSize 20 and spacingY 4, lineHeight is 24 and half the font
                // height is 10, so the third line (offset 2) gets y = -2*24 - 10 = -58.
                Vector3 lineOffsetPosition = new Vector3(0f, -lineOffset * lineHeight - halfFontHeight, 0f);

                // Instantiate strikethough
                UIObjectiveStrikethrough uiStrikethrough = ObjectUtils.Instantiate(m_strikethroughPrefab, transform);
                uiStrikethrough.transform.localPosition = lineOffsetPosition;
                // New bars start hidden and only appear when Play runs on a failed or complete
                // state.
                uiStrikethrough.Hide();
                m_strikethroughs.Add(uiStrikethrough);
                
                lineOffset++;
            }
        }

        // Update all strikethroughs
        for (int i = 0; i < m_strikethroughs.Count; i++)
        {
            // Every bar, old or new, is re-anchored to its line's text, since a text change can
            // move the words on each line.
            m_strikethroughs[i].ResetAndUpdateAnchors(m_label, lines[i]);
        }
    }

    private void PlayStrikethrough()
    {
        for (int i = 0; i < m_strikethroughs.Count; i++)
        {
            m_strikethroughs[i].Play();
        }
    }

    private void ShowChanges(List<VariableString.Change> a_changes)
    {
        for (int i = 0; i < a_changes.Count; i++)
        {
            VariableString.Change change = a_changes[i];
            // By this point OnObjectiveUpdated has already set m_lastVariableString to the current
            // text; a change whose pair is not found there is skipped.
            VariableString.PairContainer pairContainer = m_lastVariableString.PairContainers.FirstOrDefault(p => p == change.PairContainer);
            
            if (pairContainer != null)
            {
                // Only values that implement IComparable can be ranked; any other change gets no
                // effect.
                System.IComparable oldValue = change.LastValue as System.IComparable;
                System.IComparable newValue = change.NewValue as System.IComparable;

                if (oldValue != null && newValue != null)
                {
                    string newValueString = LocalisationManager.Instance.LocaliseParameter(newValue, m_stringLibrary);
                    // Uses the first occurrence of the new value in the visible text; for example,
                    // "5" at index 7 gives the range 7..7.
                    int startIndex = m_label.VisibleText.IndexOf(newValueString);
                    int endIndex = startIndex + newValueString.Length - 1;

                    Vector3 worldPosition = m_label.transform.TransformPoint(m_label.GetSubstringLocalPos(startIndex, endIndex));

                    EffectContext context = new EffectContext() { Position = worldPosition };

                    // No effect is played while this object is inactive or while the transition
                    // tweener is still enabled.
                    if (gameObject.activeInHierarchy && !m_tweener.enabled)
                    {
                        // Play FX
                        string effectName = string.Empty;

                        // Incremental treats old < new as an increase; Decremental reverses that,
                        // so a falling value plays the increase effect. Equal values play nothing.
                        if (m_variableBehaviour == ObjectiveChannel.VariableBehaviourType.Incremental)
                        {
                            if (oldValue.CompareTo(newValue) < 0)
                            {
                                effectName = "objective_increase_start";
                            }
                            else if (oldValue.CompareTo(newValue) > 0)
                            {
                                effectName = "objective_decrease_start";
                            }
                        }
                        else if (m_variableBehaviour == ObjectiveChannel.VariableBehaviourType.Decremental)
                        {
                            if (oldValue.CompareTo(newValue) > 0)
                            {
                                effectName = "objective_increase_start";
                            }
                            else if (oldValue.CompareTo(newValue) < 0)
                            {
                                effectName = "objective_decrease_start";
                            }
                        }

                        if (!string.IsNullOrEmpty(effectName))
                        {
                            UIManager.Instance.TriggerEffect(effectName, context);
                        }
                    }
                }
            }
        }
    }
}
