/*
 * Tracks, for one selection category, the hovered selectable, the selected group, an optional
 * locked group and locked object, and the object that receives controller navigation. Static entry
 * points find the owning instance, either from a selectable's or group's Selection or by category
 * through UISelectionManager. They then call private Try...Internal checks that guard the Hover,
 * Select, SetGroup and ClearGroup steps, and changes are reported through the public delegates.
 * The last selected object is static, so selecting in one category deselects the previous object
 * in any other.
 */
using System;
using Fentera;
using InControl;
using UnityEngine;

public class UISelection : MonoBehaviour
{
	public UISelectable LastSelectedObject { get { return m_lastSelectedObject; } }

	public SelectionCategory Category { get { return m_category; } }

	public UISelectableGroup SelectedGroup { get { return m_selectedGroup; } }

	public UISelectable HoveredObject { get { return m_hoverInfo.Selectable; } }

	public UISelectable ControllerNavObject { get { return m_controllerNavObject; } }

	public UISelectableGroup LockedGroup { get { return m_lockedGroup; } }

	public UISelectable LockedObject { get { return m_lockedObject; } }

	/// <summary>
	/// With no blocker group assigned, this is also true whenever no group is locked, since both
	/// sides are null.
	/// </summary>
	public bool IsBlocked { get { return LockedGroup == m_selectionBlockerGroup; } }

	/// <summary>
	/// The base getter is false when any selection later in the manager's array has a group or a
	/// hover; with selections 0, 1 and 2, selection 0 is valid only if 1 and 2 are both empty.
	/// </summary>
	public virtual bool IsValid
	{
		get
		{
			bool res = true;

			int lowerPriority = UISelectionManager.GetPriority(this) + 1;
			for (int i = lowerPriority; i < UISelectionManager.Selections.Length; i++)
			{
				UISelection selection = UISelectionManager.Selections[i];
				if (selection.SelectedGroup != null || selection.HoveredObject != null)
				{
					res = false;
					break;
				}
			}

			return res;
		}
	}

	public struct HoverInfo
	{
		public UISelectable Selectable;
		public UISelectableGroup Group;

	}

	public delegate void UISelectableDelegate(UISelection a_selection, UISelectable a_selectable);
	public UISelectableDelegate OnHoveredObjectChanged;
	public UISelectableDelegate OnObjectLocked;

	public delegate void UISelectableGroupDelegate(UISelection a_selection, UISelectableGroup a_selectableGroup);
	public UISelectableGroupDelegate OnGroupChanged;

	[SerializeField] private SelectionCategory m_category;
	[SerializeField] private UISelectableGroup m_initialGroup = null;
	/// <summary>
	/// BlockSelectionInternal selects and locks this group.
	/// </summary>
	[SerializeField] private UISelectableGroup m_selectionBlockerGroup = null;
	/// <summary>
	/// Lets ClearGroup call FallbackSelection after the group is dropped.
	/// </summary>
	[SerializeField] private bool m_fallbackOnGroup;
	/// <summary>
	/// Lets Hover call FallbackSelection when nothing ends up hovered.
	/// </summary>
	[SerializeField] private bool m_fallbackOnSelectable;

	/// <summary>
	/// Static, so shared by every instance; StaticReset clears it.
	/// </summary>
	private static UISelectable m_lastSelectedObject;
	private HoverInfo m_hoverInfo;
	private UISelectableGroup m_selectedGroup;

	private UISelectableGroup m_lockedGroup;
	private UISelectable m_lockedObject;

	/// <summary>
	/// Clearing hover leaves this set; ClearGroup, SetGroup or an explicit null clear it, so it can
	/// restore hover after a device switch.
	/// </summary>
	private UISelectable m_controllerNavObject = null;

	private void Awake()
	{
	}

	protected virtual void Start()
	{
		if (m_initialGroup != null)
		{
			TrySetGroup(m_initialGroup);
		}
	}

	protected virtual void OnDestroy()
	{
		// UISelectionManager registers this only while the selection tops its active stack; this
		// drops the handler if the object is destroyed while registered.
		DeregisterInputEvents();
	}

	public virtual void RegisterInputEvents()
	{
		Fentera.InputManager.OnInputDeviceClassChanged += OnInputDeviceClassChanged;
	}

	public virtual void DeregisterInputEvents()
	{
		Fentera.InputManager.OnInputDeviceClassChanged -= OnInputDeviceClassChanged;
	}

	/// <summary>
	/// Requires the selectable to have a group and, when a group is locked, to be inside it; the
	/// selected group is not compared.
	/// </summary>
	private static bool CheckGroup(UISelection a_selection, UISelectable a_selectable)
	{
		if (a_selectable.Group == null)
		{
			return false;
		}

		if (a_selection.LockedGroup != null && !a_selection.LockedGroup.Contains(a_selectable))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A needed group switch comes first, and a refused switch ends the attempt without hovering.
	/// </summary>
	public static bool TryHover(UISelectable a_selectable)
	{
		UISelection selection = a_selectable.Selection;
		if (!CheckGroup(selection, a_selectable))
		{
			return false;
		}

		if(selection.SelectedGroup != a_selectable.Group)
		{
			if (!selection.TrySetGroupInternal(a_selectable.Group))
			{
				return false;
			}
		}

		return selection.TryHoverInternal(a_selectable);
	}

	public static bool TryClearHover(IUISelectionObject a_selectionObject)
	{
		UISelection selection = UISelectionManager.GetSelection(a_selectionObject.SelectionCategory);

		return selection.TryHoverInternal(null);
	}

	public static bool TrySelect(UISelectable a_selectable)
	{
		UISelection selection = a_selectable.Selection;
		if (!CheckGroup(selection, a_selectable))
		{
			return false;
		}

		if(selection.SelectedGroup != a_selectable.Group)
		{
			// Unlike TryHover, a refused group switch does not stop the selection.
			selection.TrySetGroupInternal(a_selectable.Group);
		}

		return selection.TrySelectInternal(a_selectable);
	}

	public static bool TryCancel(UISelectable a_selectable)
	{
		UISelection selection = a_selectable.Selection;

		return selection.TryCancelInternal(a_selectable);
	}

	public static void LockHoveredObject(IUISelectionObject a_selectionObject)
	{
		UISelection selection = UISelectionManager.GetSelection(a_selectionObject.SelectionCategory);

		selection.LockHoveredObject();
	}

	public static void UnlockHoveredObject(IUISelectionObject a_selectionObject)
	{
		UISelection selection = UISelectionManager.GetSelection(a_selectionObject.SelectionCategory);

		selection.UnlockHoveredObject();
	}

	public static bool TrySetGroup(UISelectableGroup a_group, bool a_tryHover = false)
	{
		UISelectable hoverSelectable = a_group.LastHovered ?? a_group.DefaultSelectable;

		return TrySetGroup(a_group, hoverSelectable, a_tryHover);
	}

	public static bool TrySetGroup(UISelectableGroup a_group, UISelectable a_hoverSelectable, bool a_tryHover = false)
	{
		UISelection selection = a_group.Selection;

		// Focus updates hover when asked or whenever the active device is not the mouse.
		bool updateHover = a_tryHover || Fentera.InputManager.ActiveDeviceClass != InputDeviceClass.Mouse;

		return selection.TrySetGroupInternal(a_group, a_hoverSelectable, updateHover);
	}

	public static bool TryClearGroup(IUISelectionObject a_selectionObject)
	{
		UISelection selection = UISelectionManager.GetSelection(a_selectionObject.SelectionCategory);

		return selection.TryClearGroupInternal();
	}

	public static void LockGroup(IUISelectionObject a_selectionObject, UISelectableGroup a_group = null)
	{
		UISelection selection = UISelectionManager.GetSelection(a_selectionObject.SelectionCategory);

		selection.LockGroup(a_group);
	}

	public static void UnlockGroup(IUISelectionObject a_selectionObject)
	{
		UnlockGroupByCategory(a_selectionObject.SelectionCategory);
	}

	public static void UnlockGroupByCategory(SelectionCategory a_category)
	{
		UISelection selection = UISelectionManager.GetSelection(a_category);

		selection.UnlockGroup();
	}

	public static void BlockSelection(IUISelectionObject a_selectionObject)
	{
		BlockSelectionByCategory(a_selectionObject.SelectionCategory);
	}

	public static void BlockSelectionByCategory(SelectionCategory a_category)
	{
		UISelection selection = UISelectionManager.GetSelection(a_category);

		selection.BlockSelectionInternal();
	}

	public static void StaticReset()
	{
		m_lastSelectedObject = null;
	}

	/// <summary>
	/// Re-hovering the current object returns true without events. A locked object blocks every
	/// change, including clearing to null.
	/// </summary>
	private bool TryHoverInternal(UISelectable a_selectable)
	{
		if (a_selectable != null && HoveredObject == a_selectable)
		{
			return true;
		}

		if (LockedObject != null)
		{
			return false;
		}

		if (a_selectable == null)
		{
			Hover(null);
			return true;
		}

		if (!a_selectable.IsSelectable)
		{
			return false;
		}

		Hover(a_selectable);
		return true;
	}

	private void Hover(UISelectable a_selectable)
	{
		// Detaching first stops the old object's group-change callback from reaching this
		// selection.
		if (HoveredObject != null)
		{
			HoveredObject.OnGroupChanged -= OnHoveredObjectGroupChanged;
			HoveredObject.Hover(false);
		}

		bool wasFallthrough = false;
		if (a_selectable != null)
		{
			wasFallthrough = a_selectable.IsFallthrough;
			// Fallthrough objects are hovered but never become the navigation object, which keeps
			// the last real target.
			if (!wasFallthrough)
			{
				SetControllerNavObject(a_selectable);
			}
		}

		m_hoverInfo.Selectable = a_selectable;
		m_hoverInfo.Group = m_hoverInfo.Selectable != null ? m_hoverInfo.Selectable.Group : null;

		if (OnHoveredObjectChanged != null)
		{
			OnHoveredObjectChanged(this, HoveredObject);
		}

		if (HoveredObject != null)
		{
			HoveredObject.OnGroupChanged += OnHoveredObjectGroupChanged;
			HoveredObject.Hover(true);
		}

		// Clearing hover falls back to the selected group's fallthrough selectable through the
		// full TryHover path, so lock and group checks still apply.
		if (HoveredObject == null && !wasFallthrough && SelectedGroup != null && SelectedGroup.FallthroughSelectable != null)
		{
			TryHover(SelectedGroup.FallthroughSelectable);
		}

		if (HoveredObject == null && m_fallbackOnSelectable)
		{
			FallbackSelection();
		}
	}

	/// <summary>
	/// Refuses null, anything but the locked object while one is locked, and objects that are not
	/// selectable or cannot be selected now.
	/// </summary>
	private bool TrySelectInternal(UISelectable a_selectable)
	{
		if (a_selectable == null)
		{
			return false;
		}

		if (LockedObject != null && a_selectable != LockedObject)
		{
			return false;
		}

		if (!a_selectable.IsSelectable)
		{
			return false;
		}

		if (!a_selectable.CanSelect)
		{
			return false;
		}

		Select(a_selectable);
		return true;
	}

	private void Select(UISelectable a_selectable)
	{
		// The previous object may belong to another category, as the field is static; reselecting
		// the same object skips the deselect.
		if (LastSelectedObject != null && LastSelectedObject != a_selectable)
		{
			LastSelectedObject.Select(false);
			m_lastSelectedObject = null;
		}

		if (a_selectable != null)
		{
			a_selectable.Select(true);
			m_lastSelectedObject = a_selectable;
		}

		if (a_selectable == null && m_fallbackOnSelectable)
		{
			FallbackSelection();
		}
	}

	private bool TryCancelInternal(UISelectable a_selectable)
	{
		if (a_selectable == null)
		{
			return false;
		}

		if (LockedObject != null && a_selectable != LockedObject)
		{
			return false;
		}

		if (!a_selectable.IsSelectable)
		{
			return false;
		}

		Cancel(a_selectable);
		return true;
	}

	private void Cancel(UISelectable a_selectable)
	{
		a_selectable.Cancel();
	}

	private bool TrySetGroupInternal(UISelectableGroup a_group)
	{
		return TrySetGroupInternal(a_group, null, false);
	}

	/// <summary>
	/// Refuses groups outside the locked object's group or the locked group, non-selectable groups,
	/// the group already selected, and a hover candidate the group doesn't contain; TryUpdateGroup
	/// treats the already-selected case as success by checking it first.
	/// </summary>
	private bool TrySetGroupInternal(UISelectableGroup a_group, UISelectable a_hoverSelectable, bool a_tryHover)
	{
		if (LockedObject != null && LockedObject.Group != a_group)
		{
			return false;
		}

		if (LockedGroup != null && LockedGroup != a_group && !LockedGroup.Contains(a_group))
		{
			return false;
		}

		if (!a_group.IsSelectable)
		{
			return false;
		}

		if (SelectedGroup == a_group)
		{
			return false;
		}

		if (a_hoverSelectable != null && !a_group.Contains(a_hoverSelectable))
		{
			return false;
		}

		SetGroup(a_group, a_hoverSelectable, a_tryHover);
		return true;

	}

	/// <summary>
	/// Refuses while nothing is selected or anything is locked.
	/// </summary>
	private bool TryClearGroupInternal()
	{
		if (SelectedGroup == null)
		{
			return false;
		}

		if (LockedObject != null)
		{
			return false;
		}

		if (LockedGroup != null)
		{
			return false;
		}

		ClearGroup();
		return true;
	}

	private void ReleaseSelectedGroup()
	{
		UISelectableGroup selectedGroup = SelectedGroup;
		if (selectedGroup != null)
		{
			selectedGroup.Release();
		}

		m_selectedGroup = null;
	}

	/// <summary>
	/// Checks no locks, so OnHoveredObjectGroupChanged can drop the selected group even while a
	/// group is locked; the null notification comes after any fallback.
	/// </summary>
	private void ClearGroup()
	{
		ReleaseSelectedGroup();

		if (HoveredObject != null)
		{
			TryHoverInternal(null);
		}

		SetControllerNavObject(null);

		if (m_fallbackOnGroup)
		{
			FallbackSelection();
		}

		if (OnGroupChanged != null)
		{
			OnGroupChanged(this, null);
		}
	}

	private void SetGroup(UISelectableGroup a_group, UISelectable a_hoverSelectable, bool a_tryHover)
	{
		// The navigation object is tested against the locked group, not the new one.
		if (m_controllerNavObject != null && !CheckGroup(this, m_controllerNavObject))
		{
			SetControllerNavObject(null);
		}

		ReleaseSelectedGroup();

		m_selectedGroup = a_group;

		if (HoveredObject != null && HoveredObject.Group != SelectedGroup)
		{
			TryHoverInternal(null);
		}

		// Listeners, including UISelectionManager's active stack, hear of the change before the
		// new group's Focus runs.
		if (OnGroupChanged != null)
		{
			OnGroupChanged(this, SelectedGroup);
		}

		SelectedGroup.Focus(a_hoverSelectable, a_tryHover);
	}

	/// <summary>
	/// Acts on the hovered object's target selectable, which must still pass CheckGroup; refusals
	/// are silent.
	/// </summary>
	public void OnSelect()
	{
		UISelectable targetSelectable = HoveredObject;
		if (targetSelectable != null)
		{
			targetSelectable = UISelectable.GetTargetSelectable(targetSelectable);
			if (targetSelectable != null && CheckGroup(this, targetSelectable))
			{
				TrySelectInternal(targetSelectable);
			}
		}
	}

	public void OnCancel()
	{
		UISelectable cancelSelectable = HoveredObject;

		if (cancelSelectable != null)
		{
			UISelectable targetSelectable = UISelectable.GetTargetSelectable(cancelSelectable);
			// Cancel tests the target's IsValid instead of CheckGroup.
			if (targetSelectable != null && targetSelectable.IsValid)
			{
				TryCancelInternal(targetSelectable);
			}
		}
	}

	public void OnInput(InputButton a_inputButton)
	{
		UISelectable targetSelectable = HoveredObject;
		if (targetSelectable != null)
		{
			targetSelectable = UISelectable.GetTargetSelectable(targetSelectable);
			if (targetSelectable != null)
			{
				targetSelectable.OnInputButton(a_inputButton);
			}
		}
	}

	public void OnNavigate(InputButton a_inputButton)
	{
		// Starts from the navigation object, not the hovered one, so a hovered fallthrough object
		// does not redirect navigation.
		UISelectable targetSelectable = ControllerNavObject;
		if (targetSelectable != null)
		{
			targetSelectable = UISelectable.GetTargetSelectable(targetSelectable);
			if (targetSelectable != null)
			{
				targetSelectable.Navigate(a_inputButton);
			}
		}
	}

	public void OnScroll(float a_delta)
	{
		UISelectable scrollSelectable = HoveredObject;

		if (scrollSelectable != null)
		{
			UISelectable targetSelectable = UISelectable.GetTargetSelectable(scrollSelectable);
			if (targetSelectable != null)
			{
				targetSelectable.Scroll(a_delta);
			}
		}
	}

	/// <summary>
	/// With no argument, locks the selected group, which is null and so unlocks when none is
	/// selected. A given group is locked only if it is or contains the selected group; otherwise
	/// the call is ignored and any existing lock stays.
	/// </summary>
	private void LockGroup(UISelectableGroup a_group = null)
	{
		if (a_group != null)
		{
			if (SelectedGroup == a_group || a_group.Contains(SelectedGroup))
			{
				m_lockedGroup = a_group;
			}
		}
		else
		{
			m_lockedGroup = SelectedGroup;
		}
	}

	private void UnlockGroup()
	{
		m_lockedGroup = null;
	}

	/// <summary>
	/// Hover may be null, which leaves nothing locked.
	/// </summary>
	private void LockHoveredObject()
	{
		m_lockedObject = HoveredObject;

		if (OnObjectLocked != null)
		{
			OnObjectLocked(this, LockedObject);
		}
	}

	private void UnlockHoveredObject()
	{
		m_lockedObject = null;

		if (OnObjectLocked != null)
		{
			OnObjectLocked(this, LockedObject);
		}
	}

	/// <summary>
	/// Clears both locks, selects the blocker group through the static TrySetGroup, then locks
	/// whatever group is selected; if the switch was refused, that is the previous group.
	/// </summary>
	private void BlockSelectionInternal()
	{
		if (m_selectionBlockerGroup == LockedGroup)
		{
			//Already blocked
			return;
		}

		UnlockGroup();
		UnlockHoveredObject();

		TrySetGroup(m_selectionBlockerGroup);

		LockGroup();
	}

	/// <summary>
	/// Walks lower-index selections nearest first, so priority 2 checks 1 then 0, and gives
	/// navigation to the first with a hover. On non-mouse input, a candidate with only a navigation
	/// object gets it written straight into its hover info, skipping Hover: no events, no
	/// Hover(true) and no group update.
	/// </summary>
	private void FallbackSelection()
	{
		UISelection fallbackSelection = null;

		int higherPriority = UISelectionManager.GetPriority(this) - 1;
		if (higherPriority >= 0)
		{
			for (int i = higherPriority; fallbackSelection == null && i >= 0; i--)
			{
				UISelection selection = UISelectionManager.Selections[i];

				if (Fentera.InputManager.ActiveDeviceClass != InputDeviceClass.Mouse)
				{
					if (selection.HoveredObject == null && selection.ControllerNavObject != null)
					{
						selection.m_hoverInfo.Selectable = selection.ControllerNavObject;
					}
				}

				if (selection.HoveredObject != null)
				{
					fallbackSelection = selection;
				}
			}
		}

		if (fallbackSelection != null)
		{
			fallbackSelection.SetControllerNavObject(fallbackSelection.HoveredObject);
		}
	}

	/// <summary>
	/// Switching away from the mouse restores group and hover from the navigation object, or clears
	/// the group when there is none; switching to the mouse changes nothing.
	/// </summary>
	private void OnInputDeviceClassChanged(InputDeviceClass a_deviceClass)
	{
		if (a_deviceClass != InputDeviceClass.Mouse)
		{
			if (ControllerNavObject != null)
			{
				TrySetGroupInternal(ControllerNavObject.Group);

				TryHoverInternal(ControllerNavObject);
			}
			else
			{
				TryClearGroupInternal();
			}
		}
	}

	/// <summary>
	/// Follows the hovered object into its new group when allowed; otherwise the group is cleared
	/// without lock checks.
	/// </summary>
	private void OnHoveredObjectGroupChanged(UISelectableGroup a_newGroup)
	{
		if (TryUpdateGroup(a_newGroup))
		{
			m_hoverInfo.Group = a_newGroup;
		}
		else
		{
			ClearGroup();
		}
	}

	private bool TryUpdateGroup(UISelectableGroup a_newGroup)
	{
		if (SelectedGroup == a_newGroup)
		{
			return true;
		}

		return TrySetGroupInternal(a_newGroup);
	}

	/// <summary>
	/// Objects marked IgnoreControllerNav are skipped, leaving the previous navigation object in
	/// place.
	/// </summary>
	public virtual void SetControllerNavObject(UISelectable a_selectable)
	{
		if (a_selectable == null)
		{
			m_controllerNavObject = null;
		}
		else if (!a_selectable.IgnoreControllerNav)
		{
			m_controllerNavObject = a_selectable;
		}
	}
}
