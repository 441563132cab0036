/*
 * Shows and flips the global subtitle setting. Selecting the control, or pressing left or right on
 * it, inverts UIManager.ShowSubs and swaps the label between the on and off strings. Start shows
 * the starting value.
 */
using UnityEngine;

[RequireComponent(typeof(UISelectable))]
public class SubtitleToggle : MonoBehaviour
{
    [SerializeField]
    private UILabel m_label;

    [SerializeField]
    private StringLink m_onString;

    [SerializeField]
    private StringLink m_offString;

    private void Awake()
    {
        UISelectable selectable = GetComponent<UISelectable>();
        selectable.OnNavigateEvent += Navigate;
        // The selection argument is ignored; every select toggles the setting.
        selectable.SelectAction = (s) => OnClickAction();
    }

    private void Start()
    {
        SetLabel(UIManager.Instance.ShowSubs);
    }

    private void OnClickAction()
    {
        UIManager uiManager = UIManager.Instance;
        uiManager.ShowSubs = !uiManager.ShowSubs;
        SetLabel(uiManager.ShowSubs);
    }

    private void SetLabel(bool a_showSubs)
    {
        StringLink stringLinkToSet = a_showSubs ? m_onString : m_offString;
        UIUtils.SetLabelText(m_label, stringLinkToSet, UIManager.StringLibrary);
    }

    private void Navigate(InputButton a_inputButton)
    {
        // Left and right both toggle, since the setting has only two values; other buttons do
        // nothing here.
        switch (a_inputButton)
        {
            case InputButton.Left:
            case InputButton.Right:
                OnClickAction();
                break;
        }
    }
}
