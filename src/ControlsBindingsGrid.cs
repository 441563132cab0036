/*
 * Builds a grid of ControlBindElement rows, one per action in the combat or UI action set chosen
 * by the serialized category. Init instantiates the rows and registers each row's binding fields
 * in the grid's selectable group. It chains up and down navigation between consecutive rows and
 * can link the group below an earlier grid. DuplicateCheck runs after every bind and at the end of
 * Init: it marks every row valid and reassigns each row's action so the row is drawn again.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;

public class ControlsBindingsGrid : MonoBehaviour
{
    public enum BindingCategory
    {
        Combat,
        UI
    };

    [SerializeField]
    private BindingCategory m_category;

    [SerializeField]
    private UIGrid m_grid;

    [SerializeField]
    private ControlBindElement m_bindElementPrefab;
    private readonly List<ControlBindElement> m_bindElements = new List<ControlBindElement>();
    public List<ControlBindElement> BindElements { get { return m_bindElements; } }
    /// <summary>
    /// Looked up with GetComponent on every access.
    /// </summary>
    public UISelectableGroup SelectableGroup { get { return m_grid.GetComponent<UISelectableGroup>(); } }

    public void Init(UISelectableGroup a_selectOnUp)
    {
        UISelectableGroup group = SelectableGroup;
        // Null only for a category the switch does not handle; then no rows are built, but the
        // group link, check and reposition still run.
        List<PlayerAction> playerActions = GetPlayerActions(m_category);
        if (playerActions != null)
        {
            for (int i = 0; i < playerActions.Count; i++)
            {
                ControlBindElement element = ObjectUtils.Instantiate(m_bindElementPrefab, m_grid.transform, true);

                element.name = i.ToString();
                element.PlayerAction = playerActions[i];
                element.OnBind += DuplicateCheck;

                for (int j = 0; j < element.BindingFields.Length; j++)
                {
                    group.Add(element.BindingFields[j].Selectable);
                }

                // The first row's first binding field becomes the default, because later rows find
                // it already set; this indexes field 0, so each row needs at least one binding
                // field.
                if (group.DefaultSelectable == null)
                {
                    group.DefaultSelectable = element.BindingFields[0].Selectable;
                }

                // Links each new row to the one before it in both directions; the first row gets
                // no up link here.
                if (m_bindElements.Count > 0)
                {
                    ControlBindElement previous = m_bindElements[m_bindElements.Count - 1];

                    previous.SelectOnDown = element;
                    element.SelectOnUp = previous;
                }

                m_bindElements.Add(element);
            }
        }

        // Places this grid's group below the given group for navigation, linked both ways.
        if (a_selectOnUp != null)
        {
            group.selectOnUp = a_selectOnUp;
            a_selectOnUp.selectOnDown = group;
        }

        DuplicateCheck();
        m_grid.Reposition();
    }

    private List<PlayerAction> GetPlayerActions(BindingCategory a_category)
    {
        switch (a_category)
        {
            case BindingCategory.Combat:
                return Fentera.InputManager.Instance.CombatActionSet.Actions.ToList();
            case BindingCategory.UI:
                return Fentera.InputManager.Instance.UIActionSet.Actions.ToList();
            default:
                return null;
        }
    }

    /// <summary>
    /// Assigns each row's PlayerAction back to itself, which runs the property setter again;
    /// redrawing a row relies on that setter.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < m_bindElements.Count; i++)
        {
            m_bindElements[i].PlayerAction = m_bindElements[i].PlayerAction;
        }
    }

    /// <summary>
    /// Clears the Invalid flag on every row and then refreshes them; ControlsScreen.OnBack reads
    /// these flags.
    /// </summary>
    private void DuplicateCheck()
    {
        foreach (ControlBindElement bindElement in m_bindElements)
        {
            bindElement.Invalid = false;
        }

        Refresh();
    }
}
