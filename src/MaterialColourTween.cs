#region

using UnityEngine;

#endregion

/// <summary>
/// Utility component for menus to allow designing complex tweens in the editor. Pass a delay value through show and hide to
/// allow common initial delay value to all sub class tweens.
/// </summary>
public class MaterialColourTween : IMenuTween
{
    #region SerializedInEditor

    [SerializeField] private MaterialInstanceRef m_materialInstanceRef;
    [SerializeField] protected float m_initialDelay = 0;
    [SerializeField] private Color m_showColor;
    [SerializeField] private Color m_hideColor;
    [SerializeField] protected float tweenTime = 0.3f;
    [SerializeField] protected GoEaseType easeType = GoEaseType.QuintOut;

    #endregion

    GoTween m_currentTween;

    /// <summary>
    /// Delay value to pass into Show(delay) on tweens.
    /// </summary>
    public override float ShowDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }
    /// <summary>
    /// Delay value to pass into Hide(delay) on tweens.
    /// </summary>
    public override float HideDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }

    /// <summary>
    /// Activates tween with a delay. Delay has been specified to all child tweens by parent.
    /// </summary>
    /// <param name="a_delay">Initial delay to add to show tweens</param>
    /// <returns>Time taken for tween to complete</returns>
    public override float Show(float a_delay)
    {
        if (m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        float delay = a_delay + m_initialDelay;

        // The material's color property is tweened by name. The returned time adds the caller
        // delay and m_initialDelay. For example, 0.3 + 0.1 + 0.2 gives 0.6.
        m_currentTween =
            Go.to( m_materialInstanceRef.MaterialInstance, tweenTime,
                new GoTweenConfig().colorProp( "color", m_showColor, false ).setEaseType( easeType ).setDelay( delay ));

        return tweenTime + delay;
    }

    /// <summary>
    /// Animates the material reference in the hide direction.
    /// </summary>
    public override float Hide()
    {
        // Destroys the previous tween so the show and hide colours never fight over the same
        // material.
        if (m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        // Hide uses only m_initialDelay and takes no caller delay.
        m_currentTween =
            Go.to( m_materialInstanceRef.MaterialInstance, tweenTime, 
                new GoTweenConfig().colorProp("color", m_hideColor, false).setEaseType( easeType ).setDelay( m_initialDelay ) );
        float result = tweenTime + m_initialDelay;
        return result;
    }

    /// <summary>
    /// Snaps the material reference to the show value.
    /// </summary>
    public override void  SnapShow()
    {
        // A missing material instance leaves nothing to snap.
        if ( m_materialInstanceRef.MaterialInstance != null )
        {
            m_materialInstanceRef.MaterialInstance.color = m_showColor;
        }
    }

    /// <summary>
    /// Snaps the material tweener reference to the hide value.
    /// </summary>
    public override void  SnapHide()
    {
        if ( m_materialInstanceRef.MaterialInstance != null )
        {
            m_materialInstanceRef.MaterialInstance.color = m_hideColor;
        }
    }

    public override GoTween currentTween { get { return m_currentTween; } }

    /// <summary>
    /// Does the tweener think the material is visible based on its parameter.
    /// May or may not be in an animating state however.
    /// </summary>
    public bool IsVisible()
    {
        // This is true only when the current colour equals m_showColor. A show still in progress,
        // or one stopped midway, reports false.
        return m_materialInstanceRef.MaterialInstance != null && m_materialInstanceRef.MaterialInstance.color == m_showColor;
    }
}
