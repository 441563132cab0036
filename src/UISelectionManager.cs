/*
 * Holds the per-category UISelection instances in priority order, with later entries ranking
 * higher, plus a separate navigation selection, all reached through a static instance set in
 * Awake. Pointer hover from UICamera becomes hover requests, and a pending selectable is retried
 * each Update until one succeeds. Button, navigation and scroll input go to the highest-ranking
 * valid selection that hovers something or has a navigation object. A stack tracks which selection
 * most recently gained a group; only its top gets device-class change events, and the covered
 * selection's hovered object is shown unhovered.
 */
using System.Collections.Generic;
using Fentera;
using Fentera.BugReporter;
using InControl;
using UnityEngine;

public class UISelectionManager : MonoBehaviour
{
	public static UINavSelection NavSelection { get { return m_instance.m_navSelection; } }
	public static UISelection[] Selections { get { return m_instance.m_selections; } }
	public Stack<UISelection> ActiveStack { get { return m_activeStack; } }

	[SerializeField] private UISelection[] m_selections = null;
	[SerializeField] private UINavSelection m_navSelection = null;

	private static UISelectionManager m_instance = null;
	private UISelection[] m_hierarchy = null;
	private Stack<UISelection> m_activeStack = new Stack<UISelection>();
	private UISelectable m_pendingSelectable = null;

	private void Awake()
	{
		m_instance = this;

		for (int i = 0; i < Selections.Length; i++)
		{
			Selections[i].OnGroupChanged += OnGroupChanged;
		}

		BugReporterUtils.OnAdditionalDataCollectionEvent += OnBugReportDataCollectionEvent;

		UICamera.onHover += OnHover;

		UIInputManager.OnInputButton += OnInput;
		UIInputManager.OnNavigate += OnNavigate;
		UIInputManager.OnScroll += OnScroll;
	}

	private void OnDestroy()
	{
		m_instance = null;

		BugReporterUtils.OnAdditionalDataCollectionEvent -= OnBugReportDataCollectionEvent;

		UICamera.onHover -= OnHover;

		UIInputManager.OnInputButton -= OnInput;
		UIInputManager.OnNavigate -= OnNavigate;
		UIInputManager.OnScroll -= OnScroll;
	}

	/// <summary>
	/// Keeps retrying a hover that failed when the pointer arrived, until TryHover clears it or the
	/// pointer leaves.
	/// </summary>
	private void Update()
	{
		if (m_pendingSelectable != null)
		{
			TryHover(m_pendingSelectable);
		}
	}

	/// <summary>
	/// Returns null before Awake or after destroy, and throws for a category no array entry has;
	/// callers in UISelection use the result without a null check.
	/// </summary>
	public static UISelection GetSelection(SelectionCategory a_selectionCategory)
	{
		if (m_instance == null)
		{
			return null;
		}

		if (a_selectionCategory == SelectionCategory.Navigation)
		{
			return NavSelection;
		}

		for (int i = 0; i < Selections.Length; i++)
		{
			if (Selections[i].Category == a_selectionCategory)
			{
				return Selections[i];
			}
		}

		throw new System.NotSupportedException();
	}

	/// <summary>
	/// The navigation selection reports the last index, tying with the last array entry; with four
	/// selections it gets 3. Unknown selections throw.
	/// </summary>
	public static int GetPriority(UISelection a_selection)
	{
		if (NavSelection == a_selection)
		{
			return Selections.Length - 1;
		}

		for (int i = 0; i < Selections.Length; i++)
		{
			if (Selections[i] == a_selection)
			{
				return i;
			}
		}

		throw new System.NotSupportedException();
	}

	/// <summary>
	/// A selection gaining a group is pushed unless already on top, so one selection can appear
	/// more than once in the stack. Only the top selection losing its group pops; one lower down
	/// stays.
	/// </summary>
	private void OnGroupChanged(UISelection a_selection, UISelectableGroup a_selectableGroup)
	{
		UISelection lastActive = null;
		if (m_activeStack.Count > 0)
		{
			lastActive = m_activeStack.Peek();
		}

		if (a_selectableGroup != null && a_selection != lastActive)
		{
			PushToActiveStack(lastActive, a_selection);
		}
		else if (a_selectableGroup == null && a_selection == lastActive)
		{
			PopActiveStack();
		}
	}

	private void PushToActiveStack(UISelection a_lastActive, UISelection a_selection)
	{
		if (a_lastActive != null)
		{
			a_lastActive.DeregisterInputEvents();
		}

		m_activeStack.Push(a_selection);
		a_selection.RegisterInputEvents();

		// The covered selection keeps its hover state; only the visual hover is switched off, and
		// PopActiveStack switches it back on.
		if (a_lastActive != null && a_lastActive.HoveredObject != null)
		{
			a_lastActive.HoveredObject.Hover(false);
		}
	}

	private void PopActiveStack()
	{
		UISelection selection = m_activeStack.Pop();
		selection.DeregisterInputEvents();
		if (m_activeStack.Count > 0)
		{
			UISelection higherActive = m_activeStack.Peek();
			higherActive.RegisterInputEvents();

			if (higherActive.HoveredObject != null)
			{
				higherActive.HoveredObject.Hover(true);
			}
		}
	}

	private void OnHover(GameObject a_hitObject, bool a_over)
	{
		if (a_over)
		{
			// The pending selectable stays set if this attempt fails, so Update retries it.
			m_pendingSelectable = UISelectable.GetTargetSelectable(a_hitObject);
			TryHover(m_pendingSelectable);
		}
		else
		{
			m_pendingSelectable = null;

			UISelectable prevSelectable = null;
			UISelectable topSelectable = null;

			// On exit, the navigation selection and then the highest valid selection with a hover
			// each drop it, but only if it is the object being left.
			prevSelectable = NavSelection.HoveredObject;
			if (prevSelectable != null)
			{
				TryClearHover(prevSelectable, a_hitObject);
			}

			for (int i = Selections.Length - 1; i >= 0; i--)
			{
				UISelection selection = Selections[i];

				if (selection.IsValid && selection.HoveredObject != null)
				{
					topSelectable = selection.HoveredObject;
					break;
				}
			}

			if (topSelectable != null)
			{
				TryClearHover(topSelectable, a_hitObject);
			}
		}
	}

	private void TryHover(UISelectable a_selectable)
	{
		if (a_selectable != null && a_selectable.IsValid)
		{
			UISelection selection = a_selectable.Selection;

			if (selection.HoveredObject != a_selectable.gameObject)
			{
				// Success stops the Update retries.
				if (UISelection.TryHover(a_selectable))
				{
					m_pendingSelectable = null;
				}
			}
		}
	}

	private void TryClearHover(UISelectable a_selectable, GameObject a_hitObject)
	{
		UISelectable hoveredSelectable = UISelectable.GetTargetSelectable(a_hitObject);
		a_selectable = UISelectable.GetTargetSelectable(a_selectable);

		// Both sides are resolved to their target selectable before comparing; fallthrough
		// selectables keep their hover when the pointer leaves.
		if (a_selectable != null && a_selectable == hoveredSelectable && a_selectable.IsValid && !a_selectable.IsFallthrough)
		{
			UISelection.TryClearHover(a_selectable);
		}
	}

	private void OnInput(InputButton a_button)
	{
		UISelection highestSelection = null;

		// The navigation selection takes input whenever it hovers something, ahead of the array's
		// selections.
		if (NavSelection.HoveredObject != null)
		{
			highestSelection = NavSelection;
		}
		else
		{
			for (int i = Selections.Length - 1; i >= 0; i--)
			{
				UISelection selection = Selections[i];

				if (selection.IsValid && selection.HoveredObject != null)
				{
					highestSelection = selection;
					break;
				}
			}
		}

		if (highestSelection != null)
		{
			if (a_button == InputButton.Select)
			{
				InputDeviceClass deviceClass = Fentera.InputManager.ActiveDeviceClass;

				// With the mouse, select fires only when the ray hit resolves to the hovered
				// object or that object ignores its collider; otherwise the hover is cleared by
				// passing its own game object as the object being left.
				if (deviceClass == InputDeviceClass.Mouse)
				{
					UISelectable mouseOverSelectable = UISelectable.GetTargetSelectable(UICamera.RayHitObject);

					if (mouseOverSelectable == highestSelection.HoveredObject || highestSelection.HoveredObject.IgnoreCollider)
					{
						highestSelection.OnSelect();
					}
					else
					{
						TryClearHover(highestSelection.HoveredObject, highestSelection.HoveredObject.gameObject);
					}
				}
				else
				{
					highestSelection.OnSelect();
				}
			}
			else if (a_button == InputButton.Cancel)
			{
				highestSelection.OnCancel();
			}
			else
			{
				highestSelection.OnInput(a_button);
			}
		}
	}

	private void OnNavigate(InputButton a_button)
	{
		UISelection highestSelection = null;

		// Navigation skips the navigation selection and needs a controller navigation object
		// rather than a hover.
		for (int i = Selections.Length - 1; i >= 0; i--)
		{
			UISelection selection = Selections[i];

			if (selection.IsValid && selection.ControllerNavObject != null)
			{
				highestSelection = selection;
				break;
			}
		}

		if (highestSelection != null)
		{
			highestSelection.OnNavigate(a_button);
		}
	}

	private void OnScroll(float a_delta)
	{
		UISelection highestSelection = null;

		if (NavSelection.HoveredObject != null)
		{
			highestSelection = NavSelection;
		}
		else
		{
			for (int i = Selections.Length - 1; i >= 0; i--)
			{
				UISelection selection = Selections[i];

				if (selection.IsValid && selection.HoveredObject != null)
				{
					highestSelection = selection;
					break;
				}
			}
		}

		if (highestSelection != null)
		{
			highestSelection.OnScroll(a_delta);
		}
	}

	private Dictionary<string, string> OnBugReportDataCollectionEvent()
	{
		Dictionary<string, string> customData = new Dictionary<string, string>();

		foreach (UISelection selection in Selections)
		{
			AddSelectionReport(selection, ref customData);
		}

		AddSelectionReport(NavSelection, ref customData);

		return customData;
	}

	/// <summary>
	/// Keys include the selection's name, and Dictionary.Add throws on a duplicate key, so each
	/// selection needs a distinct name.
	/// </summary>
	private void AddSelectionReport(UISelection a_selection, ref Dictionary<string, string> a_reportDictionary)
	{
		a_reportDictionary.Add("Selection " + a_selection.name + ": valid", a_selection.IsValid.ToString());
		UISelectableGroup selectedGroup = a_selection.SelectedGroup;
		UISelectableGroup lockedGroup = a_selection.LockedGroup;
		UISelectable hoveredObject = a_selection.HoveredObject;
		UISelectable lockedObject = a_selection.LockedObject;
		UISelectable controllerNavObject = a_selection.ControllerNavObject;

		a_reportDictionary.Add("Selection (" + a_selection.name + "): group", GetSelectionDisplayName(selectedGroup, lockedGroup));
		a_reportDictionary.Add("Selection (" + a_selection.name + "): hovered object", GetSelectionDisplayName(hoveredObject, lockedObject));
		a_reportDictionary.Add("Selection (" + a_selection.name + "): controller nav object", GetSelectionDisplayName(controllerNavObject, lockedObject));
	}

	/// <summary>
	/// Returns "none" for null and appends " (Locked)" when the value is also the locked one, so a
	/// locked group named Menu gives "Menu (Locked)".
	/// </summary>
	private string GetSelectionDisplayName(MonoBehaviour a_value, MonoBehaviour a_lockValue)
	{
		if (a_value == null)
		{
			return "none";
		}

		string groupName = a_value.gameObject.name;
		if (a_value == a_lockValue)
		{
			return groupName + " (Locked)";
		}

		return groupName;
	}
}
