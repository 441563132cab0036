/*
 * Shows one input action as two binding fields, keyboard or mouse first and input device second,
 * and lets the player rebind either. Selecting a field runs WaitForBinding, which removes that
 * field's binding, has the action listen for a new one and calls OnBind when listening ends.
 * Cancel goes to the enclosing ControlsScreen. SelectOnUp and SelectOnDown link neighbouring rows,
 * and Invalid tints every field's button.
 */
using System.Collections;
using System.Linq;
using InControl;
using UnityEngine;
using Fentera.Settings;

public class ControlBindElement : MonoBehaviour
{
    [SerializeField]
    private UILabel m_actionLabel;

    [SerializeField]
    private BindingField[] m_bindingFields;

    [SerializeField]
    private Color m_invalidColour;

    private PlayerAction m_playerAction;
    private OnBindHandler m_onBind;
    private bool m_invalid;

    public delegate void OnBindHandler();

    [System.Serializable]
    public class BindingField {
        [SerializeField]
        private UILabel m_label;

        [SerializeField]
        private BindingSource m_bindingSource;

        public UISelectable Selectable;
        public UIButton Button;

        [HideInInspector]
        public Color DefaultColour;

        public BindingSource BindingSource {
            get { return m_bindingSource; }
            // The setter also rewrites the label, leaving it empty for a null source.
            set {
                m_bindingSource = value;
                m_label.text = m_bindingSource == null ? string.Empty : m_bindingSource.Name;
            }
        }
    }

    public BindingField[] BindingFields {
        get { return m_bindingFields; }
    }

    public OnBindHandler OnBind {
        get { return m_onBind; }
        set { m_onBind = value; }
    }

    public PlayerAction PlayerAction {
        get { return m_playerAction; }
        set {
            m_playerAction = value;
            m_actionLabel.text = m_playerAction.Name;

            // Set the keyboard/mouse binding
            m_bindingFields[0].BindingSource = m_playerAction.Bindings.FirstOrDefault(b => 
                b.BindingSourceType != BindingSourceType.DeviceBindingSource);

            // Set the input device binding
            m_bindingFields[1].BindingSource = m_playerAction.Bindings.FirstOrDefault(b => 
                b.BindingSourceType == BindingSourceType.DeviceBindingSource);
        }
    }

    public bool Invalid {
        get { return m_invalid; }
        set {
            m_invalid = value;
            for (int i = 0; i < m_bindingFields.Length; i++) {
                BindingField field = m_bindingFields[i];
                // DefaultColour is captured in Awake, so clearing Invalid restores the button's
                // authored colour. UpdateColor(true) applies the change at once.
                field.Button.defaultColor = m_invalid ? m_invalidColour : field.DefaultColour;
                field.Button.UpdateColor(true);
            }
        }
    }

    public ControlBindElement SelectOnUp {
        set {
            for (int i = 0; i < m_bindingFields.Length; i++) {
                // Links each field to the same-index field of the other row, so that row needs at
                // least as many binding fields.
                m_bindingFields[i].Selectable.selectOnUp = value.BindingFields[i].Selectable;
            }
        }
    }

    public ControlBindElement SelectOnDown {
        set {
            for (int i = 0; i < m_bindingFields.Length; i++) {
                m_bindingFields[i].Selectable.selectOnDown = value.BindingFields[i].Selectable;
            }
        }
    }

    /// <summary>
    /// Awake reads fields 0 and 1, so m_bindingFields needs at least two entries. The select
    /// lambdas read m_playerAction when they run, so they act on whichever action was assigned
    /// later.
    /// </summary>
    private void Awake() {

        // Keyboard
        BindingField keyboardMouse = m_bindingFields[0];
        keyboardMouse.Selectable.SelectAction = (s) => OnFieldSelected(keyboardMouse, m_playerAction);
        keyboardMouse.Selectable.CancelAction = (s) => OnBack();
        keyboardMouse.DefaultColour = keyboardMouse.Button.defaultColor;

        // Controller
        BindingField controller = m_bindingFields[1];
        controller.Selectable.SelectAction = (s) => OnFieldSelected(controller, m_playerAction);
        controller.Selectable.CancelAction = (s) => OnBack();
        controller.DefaultColour = controller.Button.defaultColor;
    }

    private void OnFieldSelected(BindingField a_bindingField, PlayerAction a_playerAction)
    {
        StartCoroutine(WaitForBinding(a_bindingField, a_playerAction));
    }

    private void OnBack() {
        ControlsScreen screen = ObjectUtils.GetParent<ControlsScreen>(transform.parent);
        screen.OnBack();
    }

    IEnumerator WaitForBinding(BindingField a_bindingField, PlayerAction a_playerAction)
    {
        // Drops the action's first binding of this field's source type before listening starts.
        if (a_bindingField.BindingSource != null) {
            a_playerAction.RemoveFirstBindingOfType(a_bindingField.BindingSource.BindingSourceType);
        }
        // Reassigning runs the setter, which rewrites the label from the stored source.
        a_bindingField.BindingSource = a_bindingField.BindingSource;
        a_playerAction.ListenForBinding();

        TweenColor.Begin(a_bindingField.Button.tweenTarget, 0.15f, Color.cyan);
        // Yields once per frame until the action stops listening, then refreshes the label and
        // calls OnBind if one is set.
        while (a_playerAction.IsListeningForBinding)
        {
            yield return null;
        }

        a_bindingField.BindingSource = a_bindingField.BindingSource;
        if (m_onBind != null) {
            m_onBind();
        }
    }
}
