/*
 * Builds a centred row of selectable pips, with optional arrow buttons, and tracks which pip is
 * selected. Init replaces any old pips with the requested number and hides the menu when that
 * number is zero. Clicking a pip, or using Next and Prev, goes through SelectPip, which clamps the
 * index, moves the PipMenuItem highlight and raises OnPipSelected only on a change. Init must run
 * before any selection because it creates the pip list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISelectableGroup))]

public class PipMenu : MonoBehaviour
{
    [Header("Prefab")]
    [SerializeField]
    private UISelectable m_pipPrefab;
    [Header("Navigation")]
    [SerializeField]
    private UISelectable m_leftButton;
    [SerializeField]
    private UISelectable m_rightButton;
    [Header("Containers")]
    [SerializeField]
    private Transform m_pipContainer;
    [SerializeField]
    private UISprite m_pipBG;
    [Header("Positioning")]
    [SerializeField]
    private float m_pipArea;

    private List<UISelectable> m_pips;
    /// <summary>
    /// -1 means nothing is selected; Init resets it so the first SelectPip, even of index 0, counts
    /// as a change.
    /// </summary>
    private int m_selectedItem = -1;

    public event Action<int> OnPipSelected;

    public UISelectableGroup SelectableGroup
    {
        get { return GetComponent<UISelectableGroup>(); }
    }

    private void Awake()
    {
        SelectableGroup.SelectAction = new Action<UISelectable>(HandleOnPipSelected);
        AddArrowButtons();
    }

    private void HandleOnPipSelected(UISelectable obj)
    {
        // A selectable not in the pip list, such as an arrow button, matches nothing and is
        // ignored.
        for (int i = 0; i < m_pips.Count; i++)
        {
            if (m_pips[i] == obj)
            {
                SelectPip(i);
                break;
            }
        }
    }

    public void SelectPip(int a_index)
    {
        // Clamping keeps Next on the last pip and Prev on the first from doing anything: with 3
        // pips, index 3 becomes 2, the current item, so no event fires.
        a_index = Mathf.Clamp(a_index, 0, m_pips.Count - 1);
        if (a_index != m_selectedItem)
        {
            if (m_selectedItem != -1)
            {
                PipMenuItem itm = m_pips[m_selectedItem].GetComponent<PipMenuItem>();
                if (itm != null)
                {
                    itm.Select(false);
                }
            }
            m_selectedItem = a_index;
            PipMenuItem i = m_pips[m_selectedItem].GetComponent<PipMenuItem>();
            if (i != null)
            {
                i.Select(true);
            }
            if (OnPipSelected != null)
            {
                OnPipSelected(a_index);
            }
        }
    }

    public void Init(int a_size)
    {
        Clear();
        m_selectedItem = -1;
        m_pips = new List<UISelectable>();
        for (int x = 0; x < a_size; ++x)
        {
            CreatePip();
        }
        ArrangePips();
        gameObject.SetActive(a_size > 0);
    }

    private void CreatePip()
    {
        UISelectable pip = ObjectUtils.Instantiate(m_pipPrefab, m_pipContainer, true);
        pip.transform.localPosition = Vector3.zero;
        SelectableGroup.Add(pip);
        m_pips.Add(pip);
    }

    private void ArrangePips()
    {
        if (m_pips.Count > 0)
        {
            m_pipBG.gameObject.SetActive(true);
            // Spacing is area divided by count, and the container moves left by half the span:
            // area 100 with 4 pips gives pips at 0, 25, 50 and 75, the container at -37.5 and a
            // background 75 wide.
            float spacing = m_pipArea / m_pips.Count;
            for (int i = 0; i < m_pips.Count; ++i)
            {
                m_pips[i].transform.localPosition = new Vector3(spacing * i, 0, 0);
            }

            float width = spacing * (m_pips.Count - 1);
            m_pipContainer.transform.localPosition = new Vector3(-width / 2.0f, 0, 0);
            m_pipBG.width = (int)width;
        }
        else
        {
            m_pipBG.gameObject.SetActive(false);
        }
    }

    private void Clear()
    {
        // The arrow buttons are added back right after the group's children are cleared, then the
        // old pips are destroyed.
        SelectableGroup.ClearChildren();
        AddArrowButtons();
        if (m_pips != null)
        {
            foreach (UISelectable pip in m_pips)
            {
                ObjectUtils.Destroy(pip.gameObject);
            }
            m_pips.Clear();
        }
    }

    private void AddArrowButtons()
    {
        if (m_leftButton != null)
        {
            SelectableGroup.Add(m_leftButton);
            m_leftButton.OnSelectEvent = s => Prev();
        }
        if (m_rightButton != null)
        {
            SelectableGroup.Add(m_rightButton);
            m_rightButton.OnSelectEvent = s => Next();
        }
    }

    public void Next()
    {
        SelectPip(m_selectedItem + 1);
    }

    public void Prev()
    {
        SelectPip(m_selectedItem - 1);
    }
}
