/*
 * Unity component that arranges selectable UI elements into a tree of groups. Awake links
 * serialized child groups back to this one and hooks each listed selectable's hover and destroy
 * events to this group. Setting an action or condition property stores it and pushes it to every
 * current selectable and recursively to every child group, and Add copies the stored values onto
 * selectables that join later. Context texts, selectability and the fallthrough selectable are
 * resolved upward through Parent, while hover history is recorded here and in every ancestor.
 * Navigate follows directional links between groups, cascading past unselectable ones and
 * otherwise bubbling to the parent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Serialization;

public class UISelectableGroup : MonoBehaviour, IUISelectionObject, IConditionOwner
{
	public delegate void ChildHoverDelegate(UISelectableGroup a_group, UISelectable a_child, bool a_hovered);
	public delegate bool ConditionDelegate(UISelectableGroup a_group);
	public delegate void FocusDelegate(UISelectableGroup a_group, bool a_focus);
	public delegate UISelectable GetSelectableDelegate();

    /// <summary>
    /// Copied onto each selectable by Assign and used by Selection to look up the shared
    /// UISelection.
    /// </summary>
    [SerializeField] SelectionCategory m_selectionCategory;

    public UISelectableGroup selectableProxy;

    public UISelectableGroup sendToSelectable;

    /// <summary>
    /// Directional neighbours read by Navigate; a null link for the pressed direction lets the
    /// input fall through to OnNavigateEvent and then the parent.
    /// </summary>
    public UISelectableGroup selectOnUp;
    public UISelectableGroup selectOnDown;
    public UISelectableGroup selectOnLeft;
    public UISelectableGroup selectOnRight;

	public delegate void InputButtonDelegate(InputButton a_inputButton);
	/// <summary>
	/// Raised by Navigate only when no neighbour is linked for the button, before the input bubbles
	/// to the parent.
	/// </summary>
	public InputButtonDelegate OnNavigateEvent;

    /// <summary>
    /// Backing stores for the context text properties; the setters copy a key and pair containers
    /// into these instances rather than replacing them.
    /// </summary>
    [SerializeField] [HideInInspector] VariableString m_selectContextText = new VariableString();
    [SerializeField] [HideInInspector] VariableString m_titleContextText = new VariableString();
    [SerializeField] [HideInInspector] VariableString m_cancelContextText = new VariableString();
    private object[] m_titleContextParams = new object[0];

    public string bindingKey;

    /// <summary>
    /// FormerlySerializedAs lets data saved under the old field name still load into this field.
    /// </summary>
    [FormerlySerializedAs("m_initialSelection")]
    [SerializeField] private UISelectable m_defaultSelectable;

    /// <summary>
    /// Hovered by Focus when focus moves without a hover, kept out of history, and spared by Clear
    /// unless requested.
    /// </summary>
    [SerializeField] private UISelectable m_fallthroughSelectable = null;

    [SerializeField] List<UISelectable> m_selectables = new List<UISelectable>();
    [SerializeField] List<UISelectableGroup> m_groups = new List<UISelectableGroup>();

    /// <summary>
    /// When false, OnChildHovered records nothing and LastHovered returns null, though child groups
    /// still push entries here through AddToHistory.
    /// </summary>
    [SerializeField] bool m_useHistory = true;
    /// <summary>
    /// Cap on m_history; with 10, the eleventh entry causes index 0 to be dropped.
    /// </summary>
    [SerializeField] int m_maxHistoryLength = 10;

	[SerializeField] bool m_claimInput = false;

    [SerializeField] [HideInInspector] Condition m_selectableCondition = null;


    [SerializeField] bool m_ignoreControllerNav = false;
	int m_blockHoverSelect = 0;
	/// <summary>
	/// Set while this group cascades Navigate into an unselectable neighbour, so a neighbour that
	/// links back to this group does not re-enter it and recurse endlessly.
	/// </summary>
	bool m_navigating = false;

    /// <summary>
    /// Newest entry at the end; duplicates are allowed, and entries may be destroyed or no longer
    /// belong here, which LastHovered skips.
    /// </summary>
    List<UISelectable> m_history = new List<UISelectable>();
    List<UISelectable.ConditionDelegate> m_childSelectableConditions = new List<UISelectable.ConditionDelegate>();
    /// <summary>
    /// Each delegate must return true for IsSelectable to hold.
    /// </summary>
    List<ConditionDelegate> m_selectableConditions = new List<ConditionDelegate>();

    /// <summary>
    /// Stored so selectables added later through Add receive the same actions as their siblings.
    /// </summary>
    private System.Action<UISelectable> m_selectAction;
    private System.Action<UISelectable> m_cancelAction;
    private System.Action<UISelectable, float> m_scrollAction;
    private System.Action<UISelectable> m_pressHoldAction;

    private StringLibrary m_contextStringLibrary;

    /// <summary>
    /// Set by the parent's Awake or AddChild; null for a root group.
    /// </summary>
    UISelectableGroup m_parent = null;
    UISelectable.ConditionDelegate m_canSelectSelectableCondition;

    [SerializeField] private bool m_inheritText = true;

    public List<UISelectable> Selectables {
        get { return m_selectables; }
    }

    public List<UISelectableGroup> Groups {
        get { return m_groups; }
    }

    public UISelectableGroup Parent
    {
        get { return m_parent; }
    }

    public ChildHoverDelegate OnChildHoveredEvent;
    public FocusDelegate OnFocus;
    public GetSelectableDelegate GetDefaultSelectable;

    public bool UseHistory
    {
        get { return m_useHistory; }
        set { m_useHistory = value; }
    }

    public bool ClaimInput
    {
        get { return m_claimInput; }
    }

    public List<ConditionDelegate> SelectableConditions
    {
        get { return m_selectableConditions; }
    }

    public Condition SelectableCondition
    {
        get { return m_selectableCondition; }
        set { m_selectableCondition = value; }
    }

    public StringLibrary ContextStringLibrary
    {
        get { return m_contextStringLibrary; }
        set { m_contextStringLibrary = value; }
    }

    public List<UISelectable.ConditionDelegate> ChildSelectableConditions
    {
        get { return m_childSelectableConditions; }
    }

    public object[] TitleContextParams
    {
        get { return m_titleContextParams; }
        set { m_titleContextParams = value; }
    }

    public SelectionCategory SelectionCategory
    {
        get { return m_selectionCategory; }
        set { m_selectionCategory = value; }
    }

    public UISelection Selection
    {
        // Looked up by category on every access, so changing SelectionCategory switches selection,
        // though already assigned selectables keep the category given by Assign.
        get { return UISelectionManager.GetSelection(m_selectionCategory); }
    }

    public UISelectable DefaultSelectable
    {
        get
        {
            // The serialized default wins, then the GetDefaultSelectable callback; null if neither
            // is set.
            if(m_defaultSelectable != null)
            {
                return m_defaultSelectable;
            }

            if(GetDefaultSelectable != null)
            {
                return GetDefaultSelectable();
            }

            return null;
        }
        set { m_defaultSelectable = value; }
    }

    public IStringLibraryReader SelectContextText
    {
        get
        {
            // With inheritance on, a parent text that has a key wins; since the parent resolves
            // the same way, the text can come from further up the tree.
            if(m_inheritText
            && Parent != null
            && Parent.SelectContextText != null
            && Parent.SelectContextText.HasKey)
            {
                return Parent.SelectContextText;
            }

            return m_selectContextText;
        }
        set
        {
            // Only a VariableString contributes pair containers; any other reader leaves them
            // empty. Setting writes this group's own text, which the getter hides while an
            // inherited parent text has a key.
            m_selectContextText.SetKey(value);
            m_selectContextText.PairContainers.Clear();

            var variableString = value as VariableString;
            if(variableString != null)
            {
                m_selectContextText.PairContainers.AddRange(variableString.PairContainers);
            }
        }
    }

    public IStringLibraryReader TitleContextText
    {
        get
        {
            if(m_inheritText
            && Parent != null
            && Parent.TitleContextText != null
            && Parent.TitleContextText.HasKey)
            {
                return Parent.TitleContextText;
            }

            return m_titleContextText;
        }
        set
        {
            // Same copy-into-existing-instance pattern as SelectContextText.
            m_titleContextText.SetKey(value);
            m_titleContextText.PairContainers.Clear();

            var variableString = value as VariableString;
            if(variableString != null)
            {
                m_titleContextText.PairContainers.AddRange(variableString.PairContainers);
            }
        }
    }

    public IStringLibraryReader CancelContextText
    {
        get
        {
            if(m_inheritText
            && Parent != null
            && Parent.CancelContextText != null
            && Parent.CancelContextText.HasKey)
            {
                return Parent.CancelContextText;
            }

            return m_cancelContextText;
        }
        set
        {
            // Same copy-into-existing-instance pattern as SelectContextText.
            m_cancelContextText.SetKey(value);
            m_cancelContextText.PairContainers.Clear();

            var variableString = value as VariableString;
            if(variableString != null)
            {
                m_cancelContextText.PairContainers.AddRange(variableString.PairContainers);
            }
        }
    }

    public Action<UISelectable> SelectAction
    {
        get { return m_selectAction; }
        set
        {
            // Overwrites the action on every direct selectable and, through the child groups'
            // setters, on every descendant.
            m_selectAction = value;

            for(int i = 0; i < Selectables.Count; i++)
            {
                Selectables[i].SelectAction = value;
            }

            for(int i = 0; i < Groups.Count; i++)
            {
                Groups[i].SelectAction = value;
            }
        }
    }

    public Action<UISelectable> CancelAction
    {
        get { return m_cancelAction; }
        set
        {
            // Pushed down the tree the same way as SelectAction.
            m_cancelAction = value;

            for(int i = 0; i < Selectables.Count; i++)
            {
                Selectables[i].CancelAction = value;
            }

            for(int i = 0; i < Groups.Count; i++)
            {
                Groups[i].CancelAction = value;
            }
        }
    }

    public Action<UISelectable, float> ScrollAction
    {
        get { return m_scrollAction; }
        set
        {
            // Pushed down the tree the same way as SelectAction.
            m_scrollAction = value;

            for(int i = 0; i < Selectables.Count; i++)
            {
                Selectables[i].ScrollAction = value;
            }

            for(int i = 0; i < Groups.Count; i++)
            {
                Groups[i].ScrollAction = value;
            }
        }
    }

    public Action<UISelectable> PressHoldAction
    {
        get { return m_pressHoldAction; }
        set
        {
            // Pushed down the tree the same way as SelectAction.
            m_pressHoldAction = value;

            for(int i = 0; i < Selectables.Count; i++)
            {
                Selectables[i].PressHoldAction = value;
            }

            for(int i = 0; i < Groups.Count; i++)
            {
                Groups[i].PressHoldAction = value;
            }
        }
    }

    public UISelectable LastHovered
    {
        get
        {
            if(!m_useHistory)
            {
                return null;
            }

            if(m_history.Count == 0)
            {
                return null;
            }

            // Scans newest to oldest, skipping destroyed entries and ones no longer found in this
            // group or its subgroups; with history a, b, c where c was removed, b is returned.
            for (int i = m_history.Count - 1; i >= 0; i--)
            {
                var selectable = m_history[i];
                if(selectable == null)
                {
                    continue;
                }

                if(Contains(selectable))
                {
                    return selectable;
                }
            }
            return null;
        }
    }

    public UISelectable.ConditionDelegate CanSelectSelectableCondition
    {
        get { return m_canSelectSelectableCondition; }
        set
        {
            // Child groups forward the condition to their own selectables, so every descendant's
            // CanSelectCondition is replaced.
            m_canSelectSelectableCondition = value;

            for(int i = 0; i < Selectables.Count; i++)
            {
                Selectables[i].CanSelectCondition = value;
            }

            for(int i = 0; i < Groups.Count; i++)
            {
                Groups[i].CanSelectSelectableCondition = value;
            }
        }
    }

    public bool IsSelectable
    {
        get
        {
            // Checked first, so an unselectable ancestor disables every descendant; activeSelf
            // reads only this object's own active flag.
            if(Parent != null && !Parent.IsSelectable)
            {
                return false;
            }

            if(!gameObject.activeSelf)
            {
                return false;
            }

            if(!enabled)
            {
                return false;
            }

			// Stops at the first delegate that returns false; the serialized Condition is checked
			// only after all delegates pass.
			for (int i = 0; i < SelectableConditions.Count; i++)
			{
				if(!SelectableConditions[i](this))
				{
					return false;
				}
			}

            if(m_selectableCondition != null && !m_selectableCondition.Check())
            {
                return false;
            }

            return true;
        }
    }

    public UISelectable FallthroughSelectable
    {
        get
        {
            // Falls back to the nearest ancestor's fallthrough, so Clear and OnChildHovered may
            // compare against an inherited one.
            if(m_fallthroughSelectable != null)
            {
                return m_fallthroughSelectable;
            }

            if(Parent != null)
            {
                return Parent.FallthroughSelectable;
            }

            return null;
        }
    }

    private void Awake()
    {
		// Wires serialized children; unlike OnSelectableAdded, this does not copy actions or the
		// can-select condition onto selectables.
		for(int i = 0; i < Groups.Count; i++)
        {
            Groups[i].SetParent(this);
        }

        for(int i = 0; i < Selectables.Count; i++)
        {
            Assign(Selectables[i]);
        }
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// With a null selectable only OnFocus is raised; otherwise it is hovered directly, or made the
    /// controller navigation target with the fallthrough hovered instead.
    /// </summary>
    public void Focus(UISelectable a_hoverSelectable, bool a_tryHover)
    {
        if(OnFocus != null)
        {
            OnFocus(this, true);
        }

        if(a_hoverSelectable != null)
        {
            if(a_tryHover)
            {
                UISelection.TryHover(a_hoverSelectable);
            }
            else
            {
                Selection.SetControllerNavObject(a_hoverSelectable);

                // Unity's implicit bool conversion treats a missing or destroyed selectable as
                // false.
                if(FallthroughSelectable)
                {
                    UISelection.TryHover(FallthroughSelectable);
                }
            }
        }
    }

    /// <summary>
    /// Only raises OnFocus with false; hover and selection state are left unchanged.
    /// </summary>
    public void Release()
    {
        if(OnFocus != null)
        {
            OnFocus(this, false);
        }
    }

    void OnSelectableAdded(UISelectable a_selectable)
    {
        if(a_selectable == null)
        {
            Debug.LogError("OnSelectableAdded- Selectable is null");
            return;
        }

        Assign(a_selectable);

        // Copies the group's current actions and condition so a selectable added later behaves
        // like its siblings.
        a_selectable.SelectAction = SelectAction;
        a_selectable.CancelAction = CancelAction;
        a_selectable.ScrollAction = ScrollAction;
        a_selectable.PressHoldAction = PressHoldAction;
        a_selectable.CanSelectCondition = CanSelectSelectableCondition;
    }

    void Assign(UISelectable a_selectable)
    {
        if(a_selectable == null)
        {
            Debug.LogError("Assign- Selectable is null", this);
            return;
        }

        // Subscribes handlers without checking for existing ones, so assigning the same selectable
        // twice makes each event reach this group twice.
        a_selectable.Group = this;
        a_selectable.SelectionCategory = m_selectionCategory;
        a_selectable.IgnoreControllerNav = m_ignoreControllerNav;
        a_selectable.OnHoverEvent += OnChildHovered;
        a_selectable.OnDestroyEvent += OnChildDestroyed;
    }

    public void Add(UISelectable a_selectable)
    {
        Add(a_selectable, Selectables.Count);
    }

    public virtual void Add(UISelectable a_selectable, int a_index)
    {
        // Index is clamped to the count, so with three items an index of 10 appends at 3;
        // List.Insert throws on a negative index.
        Selectables.Insert(Mathf.Min(a_index, Selectables.Count), a_selectable);
        OnSelectableAdded(a_selectable);
    }

    public virtual void Remove(UISelectable a_selectable)
    {
        // Unsubscribes first so a removed selectable stops feeding this group's history and hover
        // event; its Group and category are left as they were.
        DetachEvents(a_selectable);

		// Remove references to specific neighbours for later convenience
		a_selectable.selectOnUp = null;
		a_selectable.selectOnDown = null;
		a_selectable.selectOnLeft = null;
		a_selectable.selectOnRight = null;
		
        Selectables.RemoveRef<UISelectable>(a_selectable);
    }

	public void DetachEvents(UISelectable a_selectable)
    {
        a_selectable.OnHoverEvent -= OnChildHovered;
        a_selectable.OnDestroyEvent -= OnChildDestroyed;
    }

    public void Clear(bool a_clearFallthough = false)
    {
		// Walks backwards because Remove shrinks the list; the fallthrough, own or inherited,
		// stays unless a_clearFallthough is true.
		for(int i = Selectables.Count - 1; i >= 0; i--)
        {
            var selectable = Selectables[i];
            if(a_clearFallthough || selectable != FallthroughSelectable)
            {
                Remove(selectable);
            }
        }
    }

    void OnChildHovered(UISelectable a_selectable, bool a_hovered)
    {
        if(UseHistory)
        {
            // Only hover-on events are recorded, and the fallthrough is excluded so LastHovered
            // reflects real user choices.
            if(a_hovered && a_selectable != FallthroughSelectable)
            {
                AddToHistory(a_selectable);
            }
        }

        if(OnChildHoveredEvent != null)
        {
            OnChildHoveredEvent(this, a_selectable, a_hovered);
        }
    }

    void OnChildDestroyed(UISelectable a_selectable)
    {
        // Detaches and drops a destroyed child so neither the list nor the events keep pointing at
        // it.
        Remove(a_selectable);
    }

    public void AddToHistory(UISelectable a_selectable)
    {
        // Each ancestor also records the entry with its own cap; a hover in a grandchild group
        // lands in three histories.
        m_history.Add(a_selectable);
        if(m_history.Count > m_maxHistoryLength)
        {
            m_history.RemoveAt(0);
        }

        if(Parent != null)
        {
            Parent.AddToHistory(a_selectable);
        }
    }

    public void ClearHistory()
    {
        m_history.Clear();
    }

    // Process input, return true if processed
    public bool Navigate(InputButton a_inputButton)
    {
        // Only the four directions map to a neighbour; any other button goes straight to the
        // fallback path.
        UISelectableGroup navigateTo = null;
        switch(a_inputButton)
        {
            case InputButton.Left:  navigateTo = selectOnLeft;  break;
            case InputButton.Right: navigateTo = selectOnRight; break;
            case InputButton.Up:    navigateTo = selectOnUp;    break;
            case InputButton.Down:  navigateTo = selectOnDown;  break;
        }

        if(navigateTo != null)
        {
            // Example: A's Right is B, B is unselectable and B's Right is C; A sets its flag,
            // B.Navigate runs and calls TrySetGroup(C). True is returned whenever a neighbour
            // exists, even if nothing was selected.
            if(navigateTo.IsSelectable)
            {
                UISelection.TrySetGroup(navigateTo);
            }
            else if(!navigateTo.m_navigating)
            {
                m_navigating = true;
                try
                {
                    navigateTo.Navigate(a_inputButton); // Cascading
                }
                finally
                {
                    m_navigating = false;
                }
            }
            return true;
        }

        if(OnNavigateEvent != null)
        {
            OnNavigateEvent(a_inputButton);
        }

        // Reports the input as handled whenever a parent exists, whatever the parent's own result.
        if(Parent != null)
        {
            Parent.Navigate(a_inputButton);
            return true;
        }

        return false;
    }

    // Process input, return true if processed
    public bool ProcessInput(string a_input)
    {
        bool processed = false;
        // Only direct selectables are searched; a matching but unselectable one is skipped so a
        // later match can still be selected.
        foreach (var selectable in Selectables)
        {
            if(selectable.bindingKey == a_input)
            {
                if(selectable.IsSelectable)
                {
                    UISelection.TrySelect(selectable);
                    processed = true;
                    break;
                }
            }
        }

        return processed;
    }

    public void ReclaimChildren()
    {
        foreach(var selectable in Selectables)
        {
            var group = selectable.Group;
            // Detaches only the other group's event handlers; that group's list is not changed
            // here.
            if(group != this)
            {
                group.DetachEvents(selectable);
                OnSelectableAdded(selectable);
            }
        }
    }

    public bool Contains(UISelectable a_selectable)
    {
        // Depth-first search through nested child groups.
        for (int i = 0; i < Selectables.Count; i++)
        {
            if(Selectables[i] == a_selectable)
            {
                return true;
            }
        }
        for (int i = 0; i < Groups.Count; i++)
        {
            if(Groups[i].Contains(a_selectable))
            {
                return true;
            }
        }
        return false;
    }

    public bool Contains(UISelectableGroup a_group)
    {
        // Matches descendants only; a group does not contain itself.
        for(int i = 0; i < Groups.Count; i++)
        {
            var group = Groups[i];
            if(group == a_group || group.Contains(a_group))
            {
                return true;
            }
        }

        return false;
    }

	public void SetParent(UISelectableGroup a_group)
    {
        // Sets the back-pointer only; AddChild also adds to Groups.
        m_parent = a_group;
    }

    public void AddChild(UISelectableGroup a_group)
    {
        // Neither checks for duplicates nor removes the group from a previous parent's list.
        Groups.Add(a_group);
        a_group.SetParent(this);
    }

    public void RemoveChild(UISelectableGroup a_group)
    {
        // The parent link is cleared even if the group was not in this list.
        a_group.SetParent(null);
        Groups.Remove(a_group);
    }

    public void ClearChildren()
    {
        // Clears every child's back-pointer before emptying the list so none keep resolving text
        // or selectability through this group.
        foreach(var group in Groups)
        {
            group.SetParent(null);
        }
        Groups.Clear();
    }
}
