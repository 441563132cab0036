using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[RequireComponent(typeof(UISelectable))]
public class UISaveCreateDialogItem : MonoBehaviour
{
    [Header("Labels")]
    [SerializeField] UILabel m_slotNumberLabel = default;
    [SerializeField] UILabel m_slotNameLabel = default;
    [SerializeField] UILabel m_slotTimestampLabel = default;

    private Fentera.Data.SlotData m_data;

    public UISelectable Selectable => GetComponent<UISelectable>();
    public Fentera.Data.SlotData Data => m_data;

    public void Set(Fentera.Data.SlotData a_data)
    {
        m_data = a_data;
        RefreshVisual();
    }

    private void RefreshVisual()
    {
        m_slotNumberLabel.text = (m_data.SlotIndex + 1).ToString();
        m_slotNameLabel.text = m_data.CurrentChallengeTranslatedName;

        var localTime = m_data.LastSavedTime.ToLocalTime();
        m_slotTimestampLabel.text = localTime.ToShortDateString() + " " + localTime.ToShortTimeString();
    }
}
