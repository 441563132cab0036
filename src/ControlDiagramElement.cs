/*
 * One labelled slot in a ControlDiagram, keyed to a primary InControl control type plus optional
 * secondary types that the diagram matches against bindings. Visibility is the GameObject's active
 * state: Clear deactivates it, while Display and Refresh activate it. Refresh also records the
 * action and sets the label from the action's string link. SetAlpha fades the child widgets plus
 * any extra widgets listed in the inspector.
 */
using UnityEngine;
using System;
using Fentera;
using InControl;

public class ControlDiagramElement : MonoBehaviour
{
    [SerializeField]
    private ElementMode m_mode;

	[SerializeField]
	private InControl.InputControlType m_control;

	[SerializeField]
	private InControl.InputControlType[] m_secondaryControls;

    [SerializeField]
    private UILabel m_buttonLabel;
    
    // Anything that needs to be set to alpha when a highlight is set
    [SerializeField]
    private UIWidget[] m_extraAlphaSprites;

    private PlayerAction m_currentAction;
    
    [Serializable]
    public enum ElementMode
    {
        Controller,
        KeyboardMouse
    };

    #region Properties

    public ElementMode Mode
    {
        get
        {
            return m_mode;
        }
    }

    public InputControlType ControlType
    {
        get
        {
            return m_control;
        }
    }
    
    public InputControlType[] SecondaryControls
    {
        get
        {
            return m_secondaryControls;
        }
    }

    /// <summary>
    /// Empty string until Refresh has assigned an action; Clear does not reset it.
    /// </summary>
    public string CurrentActionName
    {
        get
        {
            return m_currentAction == null ? string.Empty : m_currentAction.Name;
        }
    }

    #endregion

    public virtual void Clear()
    {
        gameObject.SetActive(false);
	}

    public virtual void Display()
	{
        gameObject.SetActive(true);
	}
	
    public virtual void Refresh(PlayerAction a_action)
	{
        m_currentAction = a_action;

		UIUtils.SetLabelText(m_buttonLabel, (StringLink)a_action.StringLink);
        gameObject.SetActive(true);
    }

    public void SetAlpha(float a_alpha)
    {
        // Without an include-inactive argument, only active child widgets are found; the extra
        // array adds widgets beyond these.
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets)
        {
            widget.alpha = a_alpha;
        }

        foreach (UIWidget sprite in m_extraAlphaSprites)
        {
            sprite.alpha = a_alpha;
        }
    }
}
