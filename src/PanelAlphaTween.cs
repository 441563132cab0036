#region

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

#endregion

/// <summary>
/// Utility component for menus to allow designing complex tweens in the editor. Pass a delay value through show and hide to
/// allow common initial delay value to all sub class tweens.
/// </summary>
public class PanelAlphaTween : IMenuTween
{
    #region SerializedInEditor

    [SerializeField] private UIPanel m_panel;                    // leave null to use reference to component attached to this object
    [SerializeField] private bool m_includeChildren = false;     // Should all child panels be included? Panels added to object are first.
    /// <summary>
    /// FormerlySerializedAs loads values saved under m_initialDelay into m_showDelay, so existing
    /// scenes and prefabs keep their show delay.
    /// </summary>
    [SerializeField] [FormerlySerializedAs( "m_initialDelay" )]
    private float m_showDelay = 0;
    [SerializeField] private float m_hideDelay = 0;
    [SerializeField] private float m_hideAlpha;                     // Float will tween to when hiding
    [SerializeField] protected float tweenTime = 0.3f;           // Tween time
    [SerializeField] protected GoEaseType easeType = GoEaseType.QuintOut;
    [SerializeField] protected GoEaseType easeHideType = GoEaseType.QuintIn;
    [SerializeField] private float m_showAlpha = 1.0f;          // Float will tween to when showing

    #endregion

    /// <summary>
    /// Holds one tween per target panel. Each entry removes itself when it completes.
    /// </summary>
    private List<GoTween> m_currentTweens = new List<GoTween>();

    /// <summary>
    /// Delay value to pass into Show(delay) on tweens.
    /// </summary>
    public override float ShowDelay { get { return m_showDelay; } set { m_showDelay = value; } }
    public override float HideDelay { get { return m_hideDelay; } set { m_hideDelay = value; } }

    /// <summary>
    /// Activates tween with a delay. Delay has been specified to all child tweens by parent.
    /// </summary>
    /// <param name="a_delay">Initial delay to add to show tweens</param>
    /// <returns>Time taken for tween to complete</returns>
    public override float Show(float a_delay)
    {
        // Every running tween is destroyed before the list is cleared, so no panel keeps receiving
        // alpha from an earlier show or hide.
        foreach ( var tween in m_currentTweens )
        {
            tween.destroy();
        }
        m_currentTweens.Clear();

        // With a caller delay of 0.2 and a m_showDelay of 0.1, the fade starts after 0.3 seconds
        // and ends at 0.3 + tweenTime.
        float delay = a_delay + m_showDelay;

        // The panels are collected again on each call, so child panels added since the last call
        // are included.
        foreach ( UIPanel panel in GetPanels() )
        {
            GoTween tween = Go.to( panel, tweenTime, new GoTweenConfig().addTweenProperty( new UIPanelAlphaTweenProperty( m_showAlpha, false ) ).setEaseType( easeType ).setDelay( delay ).onComplete( RemoveFromList ) );
            m_currentTweens.Add( tween );
        }

        return tweenTime + delay;
    }

    /// <summary>
    /// Animates this dependent on the defeault constructor values for hide delay and hide tween transition values.
    /// </summary>
    public override float Hide()
    {
        foreach ( var tween in m_currentTweens )
        {
            tween.destroy();
        }
        m_currentTweens.Clear();

        foreach ( UIPanel panel in GetPanels() )
        {
            // Hiding uses easeHideType and m_hideDelay. The caller delay is never added.
            GoTween tween = Go.to( panel, tweenTime, new GoTweenConfig().addTweenProperty( new UIPanelAlphaTweenProperty( m_hideAlpha, false ) ).setEaseType( easeHideType ).setDelay( m_hideDelay ).onComplete( RemoveFromList ) );
            m_currentTweens.Add( tween );
        }

        float result = tweenTime + m_hideDelay;
        return result;
    }

    /// <summary>
    /// Snaps all target panels to visible colour.
    /// </summary>
    public override void SnapShow()
    {
        // Running tweens are cancelled first. Otherwise they would overwrite the snapped alpha on
        // their next update.
        foreach ( var tween in m_currentTweens )
        {
            tween.destroy();
        }
        m_currentTweens.Clear();

        foreach ( UIPanel panel in GetPanels() )
        {
            panel.alpha = m_showAlpha;
        }
    }

    /// <summary>
    /// Snaps all target panels to hidden colour.
    /// </summary>
    public override void SnapHide()
    {
        foreach ( var tween in m_currentTweens )
        {
            tween.destroy();
        }
        m_currentTweens.Clear();

        foreach ( UIPanel panel in GetPanels() )
        {
            panel.alpha = m_hideAlpha;
        }
    }

    /// <summary>
    /// Only the first panel's tween is exposed. It is null once every tween has completed or been
    /// cleared.
    /// </summary>
    public override GoTween currentTween { get { return m_currentTweens.Count > 0 ? m_currentTweens[ 0 ] : null; } }

    /// <summary>
    /// This is the completion callback. The callback passes AbstractGoTween, so it is cast back to
    /// find the list entry.
    /// </summary>
    private void RemoveFromList( AbstractGoTween a_tween )
    {
        GoTween tween = a_tween as GoTween;
        if( tween != null )
        {
            m_currentTweens.Remove( tween );
        }
    }

    /// <summary>
    /// Gets a list of panels for the tweens to apply to. Will assume the component's UIPanel, or manual set panel, followed by any child panels if option is selected.
    /// WARNING - MEMORY USAGE - spawns yield return objects.
    /// </summary>
    private IEnumerable<UIPanel> GetPanels()
    {
        if ( m_panel != null )                              // Check for manually set panel to support one tweener controlling another
        {
            yield return m_panel;
        }
        else
        {
            yield return GetComponent<UIPanel>();           // Otherwise get the panel component on this element
        }

        // Children are always searched under this object's transform, even when m_panel points at
        // another object.
        if ( m_includeChildren )                            // If include children is active
        {
            foreach ( var panel in GetPanelsRecursively( transform ) )                  // Get all panels recursively below this component
            {
                yield return panel;
            }
        }
    }

    /// <summary>
    /// Depth-first and pre-order: each child's panel comes before its own descendants. The starting
    /// transform's own panel is not returned here.
    /// </summary>
    private IEnumerable<UIPanel> GetPanelsRecursively( Transform a_transform )
    {
        for ( int i = 0; i < a_transform.childCount; ++i )              // Loops all children
        {
            Transform child = a_transform.GetChild(i);
            UIPanel panel = child.GetComponent<UIPanel>();              // Get the panel
            if ( panel != null )                                        // If there is one
            {
                yield return panel;                                     // Return it
            }
            foreach ( UIPanel p in GetPanelsRecursively( child ) )      // Then start looping all children's children
            {
                yield return p;
            }
        }
    }
}
