/*
 * A screen on one of MenuManager's priority stacks, with the static Transition method driving each
 * change between two menus. Transition starts hide animations on the outgoing menu, takes the
 * longest yielding one as the hide time, and calls OnClose. It then updates pause, activates the
 * incoming menu, starts its show animations with that hide time, and calls OnOpen. External
 * transitions shared by both menus are skipped. SetAnimatingFinished ends a transition: it clears
 * IsTransitioning, deactivates a hidden menu when configured, and raises OnTransitionsComplete.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Menu : MonoBehaviour
{
    public bool InstantiatedOnDemand { get { return m_instantiatedOnDemand; } }
	public MenuManager.StackPriority Priority { get { return m_priority; } }
	public bool PauseOnOpen { get { return m_pauseOnOpen; } }

	public delegate void OnMenuTransitionHandler(Menu a_menu, bool a_showing);

	public OnMenuTransitionHandler OnTransitionStart { get; set; }

	public OnMenuTransitionHandler OnTransitionsComplete { get; set; }

	public Transition[] ExternalTransitions { get { return m_externalTransitions; } }

	public bool IsTransitioning { get { return m_isTransitioning; } }

	/// <summary>
	/// External transitions come first, then local ones. Local ones exist only after
	/// GetLocalTransitions has run, which Transition does when showing this menu.
	/// </summary>
	public IEnumerable<Transition> Transitions
	{
		get
		{
			foreach (Transition t in m_externalTransitions)
			{
				yield return t;
			}

			if (m_localTransitions != null)
			{
				foreach (Transition t in m_localTransitions)
				{
					yield return t;
				}
			}
		}
	}

	public bool Open
	{
		get
		{
			return m_isOpen;
		}
	}

	[SerializeField]MenuManager.StackPriority m_priority;
	[SerializeField]bool m_deactivateOnHide = true;

	[SerializeField]bool m_instantiatedOnDemand;
	
	[SerializeField]Transition[] m_externalTransitions;
	
	[SerializeField]Transition[] m_externalSetAutoTransitions;
	
	[SerializeField]bool m_pauseOnOpen;
	
	[SerializeField]LightingPreset m_lightingPreset;

	Transition[] m_localTransitions;

	bool m_isTransitioning;

	/// <summary>
	/// Holds the auto-show state of each m_externalSetAutoTransitions entry as it was when this
	/// menu opened. It is created in OnOpen, so OnClose relies on OnOpen having run first.
	/// </summary>
	Dictionary<Transition, bool> m_externalAutoStates;

	bool m_isOpen;

	public virtual void OnOpen(float delay, Menu a_fromMenu)
	{
		Dictionary<Transition, bool> externalAutoStates = null;
		if (a_fromMenu != null)
		{
			// The previous menu's dictionary holds the states from before it opened, so a shared
			// transition keeps its original state rather than the overridden one.
			externalAutoStates = a_fromMenu.m_externalAutoStates;
		}
		m_externalAutoStates = new Dictionary<Transition, bool>();

		for (int i = 0; i < m_externalSetAutoTransitions.Length; i++)
		{
			Transition t = m_externalSetAutoTransitions[i];
			bool autoState = t.AutoShow;
			if (externalAutoStates != null)
			{
				bool savedState;
				if (externalAutoStates.TryGetValue(t, out savedState))
				{
					autoState = savedState;
				}
			}
			m_externalAutoStates.Add(t, autoState);

			// Called on every listed transition whatever its saved state; the saved value is used
			// only in OnClose.
			t.SetAutoShow(delay, false);
		}

		if (m_lightingPreset != null)
		{
			m_lightingPreset.TriggerOn();
		}

		m_isTransitioning = true;
		if (OnTransitionStart != null)
		{
			OnTransitionStart(this, true);
		}

		m_isOpen = true;
	}

	public virtual void OnClose(float a_delay, Menu a_toMenu)
	{
		Transition[] toMenuTransitions = null;
		if (a_toMenu != null)
		{
			toMenuTransitions = a_toMenu.m_externalSetAutoTransitions;
		}
		
		for (int i = 0; i < m_externalSetAutoTransitions.Length; i++)
		{
			// Transitions the next menu also lists are left alone, because its OnOpen takes them
			// over along with this menu's saved states.
			if (toMenuTransitions == null || !toMenuTransitions.Contains(m_externalSetAutoTransitions[i]))
			{
				bool wasShowing;
				if (m_externalAutoStates.TryGetValue(m_externalSetAutoTransitions[i], out wasShowing))
				{
					if (wasShowing)
					{
						m_externalSetAutoTransitions[i].SetAutoShow(a_delay, false);
					}
					else
					{
						m_externalSetAutoTransitions[i].SetAutoHide(false);
					}
				}
			}
		}

		if (m_lightingPreset != null)
		{
			m_lightingPreset.TriggerOff();
		}

		if (OnTransitionStart != null)
		{
			OnTransitionStart(this, false);
		}

		m_isOpen = false;
	}

	public virtual void Awake()
	{
	}

	/// <summary>
	/// Unless this menu is already current on its stack, it starts inactive when it deactivates on
	/// hide and is not created on demand.
	/// </summary>
	public virtual void Start()
	{
		if (MenuManager.Instance.CurrentMenu(Priority) != this)
		{
			if (m_deactivateOnHide && !m_instantiatedOnDemand)
			{
				this.gameObject.SetActive(false);
			}
		}
	}

    protected virtual void OnEnable()
    {
    }

	public void GetLocalTransitions()
	{
		m_localTransitions = GetComponentsInChildren<Transition>(true);
	}

	/// <summary>
	/// hide being true means the menu finished hiding. Listeners get the opposite value, which is
	/// true for a finished show.
	/// </summary>
	public void SetAnimatingFinished(bool hide)
	{
		if (m_deactivateOnHide)
		{
			if (hide)
			{
				this.gameObject.SetActive(false);
			}
		}

		m_isTransitioning = false;

		if (OnTransitionsComplete != null)
		{
			OnTransitionsComplete(this, !hide);
		}
	}

    public static void Transition(Menu from, Menu to, out MenuStack.Transition outTransition, out MenuStack.Transition inTransition)
    {
        outTransition = null;
        // Example: two yielding hide transitions of 0.3 and 0.5 seconds give an out Duration of
        // 0.5. Non-yielding transitions still start but add no wait.
        if (from != null)
        {
            outTransition = new MenuStack.Transition(from);
            if (from.m_localTransitions != null)
            {
				foreach (Transition t in from.m_localTransitions)
				{
					float time = t.SetMenuHide();
					if (t.Yield)
					{
						outTransition.Duration = Mathf.Max(time, outTransition.Duration);
					}
				}
            }
            IEnumerable<Transition> transitions = null;
            if (to != null)
            {
                transitions = from.m_externalTransitions.Except(to.m_externalTransitions);
            }
            else
            {
                // With no target menu, the external transitions are compared against the nearest
                // lower-priority stack that has a current menu. For a Dialogue menu, that checks
                // Secondary, then Primary.
                for (int i = (int)from.Priority - 1; i >= 0; i--)
                {
                    Menu m = MenuManager.Instance.CurrentMenu((MenuManager.StackPriority)i);
                    if (m != null)
                    {
                        transitions = from.m_externalTransitions.Except(m.m_externalTransitions);
                        break;
                    }
                }
            }

            if (transitions == null)
            {
                transitions = from.m_externalTransitions;
            }
            foreach (Transition t in transitions)
            {
                if (t != null)
				{
					float time = t.SetMenuHide();
					if (t.Yield)
					{
						outTransition.Duration = Mathf.Max(time, outTransition.Duration);
					}
                }
            }
        }

        // The outgoing hide time is passed to OnClose and to every show call below.
        float hideTime = outTransition == null ? 0.0f : outTransition.Duration;

        if (from != null)
        {
            from.OnClose(hideTime, to);
        }

        // Pause follows the menu that ends up on top: the target, or else the nearest
        // lower-priority current menu.
        Menu topMenu = to;
        if (topMenu == null)
        {
            for (int i = (int)from.Priority - 1; i >= 0; i--)
            {
                topMenu = MenuManager.Instance.CurrentMenu((MenuManager.StackPriority)i);
                if (topMenu != null) break;
            }
        }
        CheckPause(topMenu);

        inTransition = new MenuStack.Transition(to);
        if (to != null)
        {
            if (to.m_deactivateOnHide)
            {
                to.gameObject.SetActive(true);
            }

            // Local transitions are collected again from the children, inactive ones included,
            // each time the menu is shown.
            to.GetLocalTransitions();
            inTransition = new MenuStack.Transition(to);
            if (to.m_localTransitions != null)
            {
				foreach (Transition t in to.m_localTransitions)
				{
					float time = t.SetMenuShow(hideTime);
					if (t.Yield)
					{
						inTransition.Duration = Mathf.Max(time, inTransition.Duration);
					}
				}
            }
            IEnumerable<Transition> transitions = from == null ? to.m_externalTransitions : to.m_externalTransitions.Except(from.m_externalTransitions);
            foreach (Transition t in transitions)
            {
                if (t != null)
				{
					float time = t.SetMenuShow(hideTime);
					if (t.Yield)
					{
						inTransition.Duration = Mathf.Max(time, inTransition.Duration);
					}
                }
            }
            to.OnOpen(hideTime, from);
        }
    }

	/// <summary>
	/// Toggles pause only when it differs from what a_menu wants; a null menu unpauses. The Paused
	/// setter also sets Time.timeScale.
	/// </summary>
	public static void CheckPause(Menu a_menu)
	{
		if (MenuManager.Instance.Paused)
		{
			if (a_menu == null || !a_menu.PauseOnOpen)
			{
				MenuManager.Instance.Paused = false;
				SoundManager.Instance.Pause(false);
			}
		}
		else
		{
			if (a_menu != null && a_menu.PauseOnOpen)
			{
				MenuManager.Instance.Paused = true;
				SoundManager.Instance.Pause(true);
			}
		}
	}
}
